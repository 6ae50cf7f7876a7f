/*
 * Newtonsoft.Json binding for one transaction entry in an App Store V1 notification, mapping
 * snake_case keys to PascalCase properties. Every field is a string, so dates, timestamps, flags
 * and quantities are not parsed during deserialisation and callers must convert them. A key
 * missing from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleWebhookV1LatestReceiptInfo
    {
        /// <summary>
        /// Each date comes in three forms: a date text, a _ms text and a _pst text. Only the key
        /// names tell them apart here.
        /// </summary>
        [JsonProperty("cancellation_date")]
        public string CancellationDate { get; set; }

        [JsonProperty("cancellation_date_ms")]
        public string CancellationDateMs { get; set; }

        [JsonProperty("cancellation_date_pst")]
        public string CancellationDatePst { get; set; }

        [JsonProperty("cancellation_reason")]
        public string CancellationReason { get; set; }

        /// <summary>
        /// To turn a date text into a DateTime, AppleDateTime.ParseAppleDateTime removes "
        /// Etc/GMT", parses the rest and marks the result as UTC. It returns null for null or empty
        /// input.
        /// </summary>
        [JsonProperty("expires_date")]
        public string ExpiresDate { get; set; }

        [JsonProperty("expires_date_ms")]
        public string ExpiresDateMs { get; set; }

        [JsonProperty("expires_date_pst")]
        public string ExpiresDatePst { get; set; }

        [JsonProperty("in_app_ownership_type")]
        public string InAppOwnershipType { get; set; }

        /// <summary>
        /// Flags like this one arrive as text, so they must be compared as strings, not as bools.
        /// </summary>
        [JsonProperty("is_in_intro_offer_period")]
        public string IsInIntroOfferPeriod { get; set; }

        [JsonProperty("is_trial_period")]
        public string IsTrialPeriod { get; set; }

        [JsonProperty("is_upgraded")]
        public string IsUpgraded { get; set; }

        [JsonProperty("offer_code_ref_name")]
        public string OfferCodeRefName { get; set; }

        [JsonProperty("original_purchase_date")]
        public string OriginalPurchaseDate { get; set; }

        [JsonProperty("original_purchase_date_ms")]
        public string OriginalPurchaseDateMs { get; set; }

        [JsonProperty("original_purchase_date_pst")]
        public string OriginalPurchaseDatePst { get; set; }

        /// <summary>
        /// This is a string here but a long in AppleWebhookV1Payload, so matching the two needs a
        /// conversion.
        /// </summary>
        [JsonProperty("original_transaction_id")]
        public string OriginalTransactionId { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("promotional_offer_id")]
        public string PromotionalOfferId { get; set; }

        [JsonProperty("purchase_date")]
        public string PurchaseDate { get; set; }

        [JsonProperty("purchase_date_ms")]
        public string PurchaseDateMs { get; set; }

        [JsonProperty("purchase_date_pst")]
        public string PurchaseDatePst { get; set; }

        /// <summary>
        /// Quantity is text as well and must be parsed before any arithmetic.
        /// </summary>
        [JsonProperty("quantity")]
        public string Quantity { get; set; }

        [JsonProperty("subscription_group_identifier")]
        public string SubscriptionGroupIdentifier { get; set; }

        [JsonProperty("web_order_line_item_id")]
        public string WebOrderLineItemId { get; set; }

        [JsonProperty("transaction_id")]
        public string TransactionId { get; set; }
    }
}
