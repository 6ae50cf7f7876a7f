/*
 * Top-level Newtonsoft.Json binding for a V1 App Store server notification. Its transaction
 * details sit under UnifiedReceipt.
 */
using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleWebhookV1Payload
    {
        [JsonProperty("auto_renew_adam_id")]
        public string AutoRenewAdamId { get; set; }

        /// <summary>
        /// The property name starts lower-case, but JsonProperty still binds it to
        /// auto_renew_product_id.
        /// </summary>
        [JsonProperty("auto_renew_product_id")]
        public string autoRenewProductId { get; set; }

        [JsonProperty("auto_renew_status")]
        public string AutoRenewStatus { get; set; }

        [JsonProperty("auto_renew_status_change_date")]
        public string AutoRenewStatusChangeDate { get; set; }

        [JsonProperty("auto_renew_status_change_date_ms")]
        public string AutoRenewStatusChangeDateMs { get; set; }

        [JsonProperty("auto_renew_status_change_date_pst")]
        public string AutoRenewStatusChangeDatePst { get; set; }

        [JsonProperty("bid")]
        public string Bid { get; set; }

        [JsonProperty("bvrs")]
        public string Bvrs { get; set; }

        [JsonProperty("environment")]
        public string Environment { get; set; }

        /// <summary>
        /// This is an int, so a missing key gives 0 and a non-numeric value makes deserialisation
        /// throw.
        /// </summary>
        [JsonProperty("expiration_intent")]
        public int ExpirationIntent { get; set; }

        [JsonProperty("notification_type")]
        public string NotificationType { get; set; }

        /// <summary>
        /// This is a long, unlike the string OriginalTransactionId in the receipt and renewal
        /// entries. A missing key gives 0.
        /// </summary>
        [JsonProperty("original_transaction_id")]
        public long OriginalTransactionId { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("unified_receipt")]
        public AppleWebhookV1UnifiedReceipt UnifiedReceipt { get; set; }
    }
}
