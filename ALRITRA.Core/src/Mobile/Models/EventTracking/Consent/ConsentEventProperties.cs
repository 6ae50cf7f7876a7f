/*
 * Consent payload that records the action taken, the category it applies to, and how long it
 * holds. ValidUntil is a string, so it can carry a word such as the "unlimited" constant instead
 * of a date.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Mobile.Models.EventTracking.Consent
{
    public class ConsentEventProperties : Core.Models.EventTracking.BaseEventProperties
    {
        [JsonProperty("action")]
        public string Action { get; set; }
        [JsonProperty("category")]
        public string Category { get; set; }
        [JsonProperty("valid_until")]
        public string ValidUntil { get; set; }
    }
    
    public class MobileConsentEventProperties : ConsentEventProperties
    {
        /// <summary>
        /// Sets the creation time in UTC Unix seconds and the mobile source when the object is
        /// built.
        /// </summary>
        public MobileConsentEventProperties()
        {
            TimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = Core.Models.EventTracking.BaseEventSources.Mobile;
        }
    }
}
