/*
 * Subscription details: product, kind of event, store, price, trial flag, start and optional end,
 * and optional tier. The event_type key here sits inside properties, apart from the event's own
 * type.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Subscription
{
    public class SubscriptionEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "product_id")]
        public string ProductId { get; set; }

        [JsonProperty(PropertyName = "event_type")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "store")]
        public string Store { get; set; }

        [JsonProperty(PropertyName = "price")]
        public double Price { get; set; }

        [JsonProperty(PropertyName = "trial")]
        public bool Trial { get; set; }

        /// <summary>
        /// StartDate is always written, while EndDate and Tier may be null.
        /// </summary>
        [JsonProperty(PropertyName = "start_date")]
        public long StartDate { get; set; }

        [JsonProperty(PropertyName = "end_date")]
        public long? EndDate { get; set; }

        [JsonProperty(PropertyName = "tier")]
        public int? Tier { get; set; }
    }
}
