/*
 * Adds the matched coparent's integer ID as coparent_id.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Matched
{
    public class MatchedEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "coparent_id")]
        public int CoparentId { get; set; }
    }
}
