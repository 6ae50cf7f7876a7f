/*
 * Hypermedia link with Href parsed as a Uri, a type, and a resource-type bound from its hyphenated
 * JSON key.
 */
using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Link
    {
        public Uri Href { get; set; }

        public string Type { get; set; }
        [JsonProperty(PropertyName = "resource-type")]
        public string ResourceType { get; set; }
    }
}
