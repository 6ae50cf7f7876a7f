/*
 * Bundles message content with the queue, blob container and blob name it is tied to; BlobName can
 * be set only through one of the two constructors.
 */
using System;

namespace ALRITRA.Core.Models.Storage
{
    public class BlobBackedQueueMessage
    {
        public string BlobName { get; private set; }
        public string QueueName { get; set; }
        public string ContainerName { get; set; }
        public string Content { get; set; }

        // Convienence constructor using arbitrary Guid for blob name.
        public BlobBackedQueueMessage(string queueName, string containerName, string content)
        {
            // The N format gives 32 hex digits with no hyphens, so each message built this way
            // gets a fresh blob name.
            BlobName = Guid.NewGuid().ToString("N");
            QueueName = queueName;
            ContainerName = containerName;
            Content = content;
        }

        // Constructor that allows specification of explicit blob name.
        public BlobBackedQueueMessage(string blobName, string queueName, string containerName, string content)
        {
            BlobName = blobName;
            QueueName = queueName;
            ContainerName = containerName;
            Content = content;
        }
    }
}
