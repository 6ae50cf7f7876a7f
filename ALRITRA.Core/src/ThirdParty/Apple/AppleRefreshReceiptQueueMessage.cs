/*
 * Queue message with a user ID and blob name, shaped like AppleReceiptQueueMessage.
 */
namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleRefreshReceiptQueueMessage
    {
        public int UserID { get; set; }
        public string BlobName { get; set; }
    }
}
