/*
 * Fields shared by every event's properties: a timestamp and a source, written as timestamp and
 * source in JSON.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking
{
    public class BaseEventProperties
    {
        [JsonProperty(PropertyName = "timestamp")]
        public long TimeStamp { get; set; }

        [JsonProperty(PropertyName = "source")]
        public string Source { get; set; }
    }
}
