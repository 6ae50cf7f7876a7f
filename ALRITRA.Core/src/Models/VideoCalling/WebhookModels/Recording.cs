/*
 * One recording inside a webhook session. It carries organization, application, channel, user,
 * device, client and connection IDs, start and stop event times, a storage key, a file name and
 * size, a processing status and file paths.
 */
using System;

namespace ALRITRA.Core.Models.VideoCalling.WebhookModels
{
    public class Recording
    {
        public string id { get; set; }
        public string organizationId { get; set; }
        public string applicationId { get; set; }
        public string channelId { get; set; }
        public string userId { get; set; }
        public string deviceId { get; set; }

        public string clientId { get; set; }
        public string connectionId { get; set; }
        public DateTimeOffset startEventTimestamp { get; set; }
        public DateTimeOffset stopEventTimestamp { get; set; }
        public string type { get; set; }
        public string objectStorageKey { get; set; }
        public string fileName { get; set; }
        /// <summary>
        /// Int64 lets sizes above int's 2,147,483,647 bytes bind without overflow.
        /// </summary>
        public Int64 fileSize { get; set; }
        public int processingStatus { get; set; }

        public string jsonFilePath { get; set; }
        public string mediaFilePath { get; set; }
        public string delay { get; set; }
    }
}
