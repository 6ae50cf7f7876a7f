/*
 * Newtonsoft.Json binding for one pending-renewal entry of a V1 notification, kept almost entirely
 * as strings.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleWebhookV1PendingRenewalInfo
    {
        [JsonProperty("auto_renew_product_id")]
        public string AutoRenewProductId { get; set; }

        [JsonProperty("auto_renew_status")]
        public string AutoRenewStatus { get; set; }

        /// <summary>
        /// This is a string here but an int in AppleWebhookV1Payload, so comparing the two needs a
        /// conversion.
        /// </summary>
        [JsonProperty("expiration_intent")]
        public string ExpirationIntent { get; set; }

        /// <summary>
        /// Like the receipt dates, the grace-period date comes as a date text plus _ms and _pst
        /// variants.
        /// </summary>
        [JsonProperty("grace_period_expires_date")]
        public string GracePeriodExpiresDate { get; set; }

        [JsonProperty("grace_period_expires_date_ms")]
        public string GracePeriodExpiresDateMs { get; set; }

        [JsonProperty("grace_period_expires_date_pst")]
        public string GracePeriodExpiresDatePst { get; set; }

        [JsonProperty("is_in_billing_retry_period")]
        public string IsInBillingRetryPeriod { get; set; }

        [JsonProperty("offer_code_ref_name")]
        public string OfferCodeRefName { get; set; }

        [JsonProperty("original_transaction_id")]
        public string OriginalTransactionId { get; set; }

        [JsonProperty("price_consent_status")]
        public string PriceConsentStatus { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("promotional_offer_id")]
        public string PromotionalOfferId { get; set; }

        /// <summary>
        /// This is the only non-string field. A missing key gives 0, and a non-numeric value makes
        /// deserialisation throw.
        /// </summary>
        [JsonProperty("price_increase_status")]
        public int PriceIncreaseStatus { get; set; }
    }
}
