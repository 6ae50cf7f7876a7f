/*
 * Queue message carrying only a blob name, with no user ID.
 */
namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleWebhookQueueMessage
    {
        public string BlobName { get; set; }
    }
}
