/*
 * Payload for navigation events, carrying the origin and destination locations as "from_location"
 * and "to_location".
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Mobile.Models.EventTracking.AppNavigation
{
    public class AppNavigationEventProperties : Core.Models.EventTracking.BaseEventProperties
    {
        [JsonProperty("from_location")]
        public string FromLocation { get; set; }
        [JsonProperty("to_location")]
        public string ToLocation { get; set; }
    }
    
    public class MobileAppNavigationEventProperties : AppNavigationEventProperties
    {
        /// <summary>
        /// Sets the current UTC Unix seconds and the mobile source at construction, so the
        /// timestamp marks when the payload was built.
        /// </summary>
        public MobileAppNavigationEventProperties()
        {
            TimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = Core.Models.EventTracking.BaseEventSources.Mobile;
        }
    }
}
