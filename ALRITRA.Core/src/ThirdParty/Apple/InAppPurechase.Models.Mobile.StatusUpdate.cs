/*
 * Models an App Store subscription status notification and lists the notification_type values it
 * can carry. Property names copy the JSON keys exactly, so Newtonsoft.Json binds them without
 * attributes.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public class iTunesStatusUpdate
    {
        public string latest_receipt { get; set; }
        public string environment { get; set; }
        public string auto_renew_status { get; set; }
        public string password { get; set; }
        public string auto_renew_product_id { get; set; }
        public string notification_type { get; set; }

        /// <summary>
        /// Holds one receipt-info object, unlike the list of the same type in
        /// AppleWebhookV1UnifiedReceipt.
        /// </summary>
        public AppleWebhookV1LatestReceiptInfo latest_receipt_info { get; set; }
    }

    public class iTunesNotificationTypes
    {
        /// <summary>
        /// Each constant's value equals its own name, matching the raw notification_type string.
        /// </summary>
        public static readonly string INITIAL_BUY = "INITIAL_BUY";
        public static readonly string CANCEL = "CANCEL";
        public static readonly string RENEWAL = "RENEWAL";
        public static readonly string INTERACTIVE_RENEWAL = "INTERACTIVE_RENEWAL";
        public static readonly string DID_CHANGE_RENEWAL_PREF = "DID_CHANGE_RENEWAL_PREF";
        public static readonly string DID_RECOVER = "DID_RECOVER";
    }
}
