using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.RevenueCat.Models
{
    /// <summary>
    /// An entitlement a subscriber holds ("standard", "premium"), keyed by its name in
    /// Subscriber.Entitlements; ProductIdentifier names the product that grants it.
    /// </summary>
    public class Entitlement
    {
        [JsonProperty("product_identifier")]
        public string ProductIdentifier { get; set; }
    }
}
