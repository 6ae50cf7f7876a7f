/*
 * Adds the from and to locations of a navigation step, serialized as from_location and
 * to_location.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.AppNavigation
{
    public class AppNavigationEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "from_location")]
        public string FromLocation { get; set; }

        [JsonProperty(PropertyName = "to_location")]
        public string ToLocation { get; set; }
    }
}
