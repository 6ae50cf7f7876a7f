using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.RevenueCat.Models
{
    /// <summary>
    /// One product subscription of a RevenueCat subscriber, keyed by product ID in
    /// Subscriber.Subscriptions. Store is RevenueCat's store name ("app_store", "play_store", ...),
    /// PeriodType "normal", "trial" or "intro".
    /// </summary>
    public class Subscription
    {
        [JsonProperty("store")]
        public string Store { get; set; }

        [JsonProperty("expires_date")]
        public DateTimeOffset ExpiresDate { get; set; }

        [JsonProperty("period_type")]
        public string PeriodType { get; set; }

        [JsonProperty("unsubscribe_detected_at")]
        public DateTimeOffset? UnsubscribeDetectedAt { get; set; }

        [JsonProperty("billing_issues_detected_at")]
        public DateTimeOffset? BillingIssuesDetectedAt { get; set; }
    }
}
