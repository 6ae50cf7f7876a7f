using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Bloomreach
{
    /// <summary>
    /// A Bloomreach tracking payload: who (customer_ids), what (event_type), when (timestamp, or
    /// update_timestamp for a profile update) and the typed properties. The customer is named by
    /// the user's ID ("dranevel_id"; the Mobile events name it registrationId) and/or the visitor
    /// cookie; an empty value is left out.
    /// </summary>
    public class BloomreachEvent<T>
    {
        [JsonProperty(PropertyName = "customer_ids")]
        public Dictionary<string, string> CustomerIds { get; set; } = new Dictionary<string, string>();

        [JsonProperty(PropertyName = "event_type")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public long? TimeStamp { get; set; }

        [JsonProperty(PropertyName = "update_timestamp")]
        public long? UpdateTimeStamp { get; set; }

        [JsonProperty(PropertyName = "properties")]
        public T Properties { get; set; }

        public BloomreachEvent(string eventType, string userId = null, string cookie = null, string registrationId = null)
        {
            EventType = eventType;
            userId = string.IsNullOrEmpty(userId) ? registrationId : userId;

            if (!string.IsNullOrEmpty(userId))
            {
                CustomerIds.Add("dranevel_id", userId);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                CustomerIds.Add("cookie", cookie);
            }
        }
    }
}
