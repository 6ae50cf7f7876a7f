/*
 * Maps the unified receipt of an App Store notification, with JsonProperty attributes tying each
 * PascalCase property to its snake_case JSON key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.ThirdParty.Apple
{
    /// <summary>
    /// Holds Apple ITunes generated notification information for 
    /// app-subscriptions.
    /// </summary>
    public class AppleWebhookV1UnifiedReceipt
    {
        [JsonProperty("environment")]
        public string Environment { get; set; }

        [JsonProperty("latest_receipt")]
        public string LatestReceipt { get; set; }

        /// <summary>
        /// A list of receipt entries; the status-update model holds only a single entry of this
        /// type.
        /// </summary>
        [JsonProperty("latest_receipt_info")]
        public List<AppleWebhookV1LatestReceiptInfo> LatestReceiptInfo { get; set; }

        [JsonProperty("pending_renewal_info")]
        public List<AppleWebhookV1PendingRenewalInfo> PendingRenewalInfo { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }
    }
}
