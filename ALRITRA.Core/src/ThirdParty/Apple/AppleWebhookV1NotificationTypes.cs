/*
 * Constants to compare against the notification_type text of a V1 payload. An equality test needs
 * the exact text.
 */
namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleWebhookV1NotificationTypes
    {
        public const string INITIAL_BUY = "INITIAL_BUY";
        /// <summary>
        /// Unlike the others, this value is two names joined by a comma and a space. It equals only
        /// a notification_type with that exact combined text, not plain DID_CHANGE_RENEWAL_STATUS.
        /// </summary>
        public const string DID_CHANGE_RENEWAL_STATUS = "DID_CHANGE_RENEWAL_STATUS, INTERACTIVE_RENEWAL"; // sometimes Apple inserts the missing INTERACTIVE_RENEWAL value here https://developer.apple.com/forums/thread/122564
        public const string INTERACTIVE_RENEWAL = "INTERACTIVE_RENEWAL";
        public const string DID_CHANGE_RENEWAL_PREF = "DID_CHANGE_RENEWAL_PREF";
        public const string CANCEL = "CANCEL";
        public const string DID_FAIL_TO_RENEW = "DID_FAIL_TO_RENEW";
        public const string DID_RECOVER = "DID_RECOVER";
        public const string REFUND = "REFUND";
        public const string PRICE_INCREASE_CONSENT = "PRICE_INCREASE_CONSENT";
        public const string DID_RENEW = "DID_RENEW";
        public const string REVOKE = "REVOKE";
        public const string CONSUMPTION_REQUEST = "CONSUMPTION_REQUEST";
    }
}
