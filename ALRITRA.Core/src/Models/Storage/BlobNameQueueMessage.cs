/*
 * Queue payload that names a blob and its container without carrying the blob's content.
 */
namespace ALRITRA.Core.Models.Storage
{
    public class BlobNameQueueMessage
    {
        public string BlobName { get; set; }
        public string ContainerName { get; set; }
    }
}
