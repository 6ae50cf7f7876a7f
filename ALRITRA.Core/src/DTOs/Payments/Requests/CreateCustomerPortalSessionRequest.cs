/*
 * Request body for a customer portal session, mapping each property to a camelCase JSON name for
 * Newtonsoft: return URL, price id, plan level and upgrade flag.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Payments.Requests
{
    public class CreateCustomerPortalSessionRequest
    {
        [JsonProperty("returnUrl")]
        public string ReturnUrl { get; set; }

        [JsonProperty("priceId")]
        public string PriceId { get; set; }

        [JsonProperty("planLevel")]
        public string PlanLevel { get; set; }

        [JsonProperty("upgrade")]
        public bool Upgrade { get; set; }
    }
}
