using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Consent
{
    /// <summary>
    /// Consent action, category and validity. ValidUntil is a string, so it can hold "unlimited"
    /// from ConsentEventValidUntil.
    /// </summary>
    public class ConsentEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "valid_until")]
        public string ValidUntil { get; set; }
    }
}
