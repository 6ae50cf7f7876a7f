/*
 * Webhook body whose lower-case property names match the JSON keys: timestamp, origin, type,
 * recording info and a nested session.
 */
using System;

namespace ALRITRA.Core.Models.VideoCalling.WebhookModels
{
    public class ChannelRecordedWebhook
    {
        public Int64 timestamp { get; set; }
        public string origin { get; set; }
        public string type { get; set; }
        public string recordingInfo { get; set; }

        public RecordingSessionInfo recordingSessionInfo { get; set; }
    }
}
