/*
 * Log row holding a webhook's type, channel, raw JSON body and the time it was logged.
 */
using System;

namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoCallRecordingWebhookLog
    {
        public int ItemID { get; set; }
        public string Type { get; set; }

        public string Channel { get; set; }
        public string JsonBody { get; set; }

        public DateTime LoggedWhen { get; set; }

    }
}
