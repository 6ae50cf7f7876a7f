/*
 * Request body for a subscription checkout session with price, plan level, success and cancel
 * URLs, and upgrade and promotion-code flags, each bound to a camelCase JSON name through
 * Newtonsoft JsonProperty.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Payments.Requests
{
    public class CreateSubscriptionCheckoutSessionRequest
    {
        [JsonProperty("priceId")]
        public string PriceId { get; set; }

        [JsonProperty("planLevel")]
        public string PlanLevel { get; set; }

        [JsonProperty("successUrl")]
        public string SuccessUrl { get; set; }

        [JsonProperty("cancelUrl")]
        public string CancelUrl { get; set; }

        [JsonProperty("upgrade")]
        public bool Upgrade { get; set; }

        [JsonProperty("allowPromotionCodes")]
        public bool AllowPromotionCodes { get; set; }
    }
}
