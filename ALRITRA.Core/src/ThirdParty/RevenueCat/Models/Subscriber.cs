using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.RevenueCat.Models
{
    /// <summary>
    /// A RevenueCat subscriber: its subscriptions by product ID and its entitlements by name.
    /// </summary>
    public class Subscriber
    {
        [JsonProperty("original_app_user_id")]
        public string OriginalAppUserId { get; set; }

        [JsonProperty("subscriptions")]
        public Dictionary<string, Subscription> Subscriptions { get; set; }

        [JsonProperty("entitlements")]
        public Dictionary<string, Entitlement> Entitlements { get; set; }
    }
}
