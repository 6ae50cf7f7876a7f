/*
 * Webhook recording session for one channel: its IDs, start and stop event times, a processing
 * status and the array of Recording entries it contains.
 */
using System;

namespace ALRITRA.Core.Models.VideoCalling.WebhookModels
{
    public class RecordingSessionInfo
    {
        public string id { get; set; }
        public string organizationId { get; set; }
        public string applicationId { get; set; }
        public string channelId { get; set; }
        public DateTimeOffset startEventTimestamp { get; set; }
        public DateTimeOffset stopEventTimestamp { get; set; }

        public Recording[] recordings { get; set; }

        public int processingStatus { get; set; }
    }
}
