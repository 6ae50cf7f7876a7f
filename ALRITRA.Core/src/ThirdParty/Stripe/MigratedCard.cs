using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Stripe
{
    /// <summary>
    /// A card carried over to Stripe from the old payment provider, as listed in the migration map
    /// (keyed by the old provider's card token). Id is the card's new Stripe ID.
    /// </summary>
    public class MigratedCard
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
