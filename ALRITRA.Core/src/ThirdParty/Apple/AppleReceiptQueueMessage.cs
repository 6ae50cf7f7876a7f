/*
 * Queue message carrying a user ID and the name of a blob.
 */
namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleReceiptQueueMessage
    {
        public int UserID { get; set; }
        public string BlobName { get; set; }
    }
}
