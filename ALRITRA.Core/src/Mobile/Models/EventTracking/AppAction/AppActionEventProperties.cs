/*
 * Payload for app-action events, which adds Name and Type to the base event properties as "name"
 * and "type".
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Mobile.Models.EventTracking.AppAction
{
    public class AppActionEventProperties : Core.Models.EventTracking.BaseEventProperties
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
    }
    
    public class MobileAppActionEventProperties : AppActionEventProperties
    {
        /// <summary>
        /// Stamps the current UTC Unix seconds and the mobile source when the object is created, so
        /// the time is the creation time, not the send time.
        /// </summary>
        public MobileAppActionEventProperties()
        {
            TimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = Core.Models.EventTracking.BaseEventSources.Mobile;
        }
    }
}
