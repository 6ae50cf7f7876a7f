using ALRITRA.Core.ThirdParty.RevenueCat.Models;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.RevenueCat.Results
{
    /// <summary>
    /// Body of a subscriber lookup.
    /// </summary>
    public class GetSubscriberResult
    {
        [JsonProperty("subscriber")]
        public Subscriber Subscriber { get; set; }
    }
}
