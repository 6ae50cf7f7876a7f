/*
 * Subscription payload describing one store transaction: the product, the kind of change (see
 * SubscriptionEventTypes), the store (see SubscriptionStores), the price, whether it is a trial,
 * and its start and end.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Mobile.Models.EventTracking.Subscription
{
    public class SubscriptionEventProperties : Core.Models.EventTracking.BaseEventProperties
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        
        [JsonProperty("event_type")]
        public string EventType { get; set; }
        
        [JsonProperty("store")]
        public string Store { get; set; }
        
        [JsonProperty("price")]
        public double Price { get; set; }
        
        [JsonProperty("trial")]
        public bool Trial { get; set; }
        
        [JsonProperty("start_date")]
        public long StartDate { get; set; }
        
        /// <summary>
        /// EndDate and Tier are nullable, so they can stay unset; under Newtonsoft's default
        /// settings a null is still written as JSON null rather than left out.
        /// </summary>
        [JsonProperty("end_date")]
        public long? EndDate { get; set; }

        [JsonProperty("tier")]
        public int? Tier { get; set; }
    }

    public class MobileSubscriptionEventProperties : SubscriptionEventProperties
    {
        /// <summary>
        /// Stamps the creation time and the mobile source; SubscriptionEvent's user-id constructor
        /// copies this timestamp onto the event.
        /// </summary>
        public MobileSubscriptionEventProperties()
        {
            TimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = Core.Models.EventTracking.BaseEventSources.Mobile;
        }
    }
}
