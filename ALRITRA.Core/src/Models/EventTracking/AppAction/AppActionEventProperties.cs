/*
 * Adds the action name, feature, operating system name and version, and device to the shared
 * timestamp and source. The attributes fix the JSON keys, such as os_name and os_version.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.AppAction
{
    public class AppActionEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "feature")]
        public string Feature { get; set; }

        [JsonProperty(PropertyName = "os_name")]
        public string OperatingSystem { get; set; }

        [JsonProperty(PropertyName = "os_version")]
        public string OperatingSystemVersion { get; set; }

        [JsonProperty(PropertyName = "device")]
        public string Device { get; set; }

    }
}
