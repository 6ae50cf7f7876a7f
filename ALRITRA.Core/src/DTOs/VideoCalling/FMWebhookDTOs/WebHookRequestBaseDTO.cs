using System;

namespace ALRITRA.Core.DTOs.VideoCalling.FMWebhookDTOs
{
    /// <summary>
    /// Common fields that every webhook payload starts with.
    /// </summary>
    public class WebHookRequestBaseDTO
    {
        /// <summary>
        /// Numeric event time; its unit is not set by this type.
        /// </summary>
        public long Timestamp { get; set; }

        //the sender URL
        public string Origin { get; set; }

        //the event type
        public string Type { get; set; }
    }
}
