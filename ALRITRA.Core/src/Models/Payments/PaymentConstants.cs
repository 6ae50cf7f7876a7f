/*
 * String constants for tagging payments: metadata key names, checkout type values, and the
 * description text for Stripe payments of each checkout type.
 */
namespace ALRITRA.Core.Models.Payments
{
    public static class PaymentConstants
    {
        public const string TpCustomerIdMetadataKey = "TpCustomerId";
        public const string TpPlanLevel = "TpPlanLevel";
        public const string TPCheckoutType = "TPCheckoutType";

        /// <summary>
        /// Values that go with the TPCheckoutType key; each string is exactly its member name.
        /// </summary>
        public static class CheckoutTypes
        {

            public const string smsNotifications = "smsNotifications";
            public const string purchaseMinutes = "purchaseMinutes";
            public const string pdfAccess = "pdfAccess";
            public const string recordOrder = "recordOrder";
            public const string subscriptionOrder = "subscriptionOrder";
        }

        /// <summary>
        /// Uses the same member names as CheckoutTypes except subscriptionOrder, which has no
        /// description here; pdfAccess and recordOrder share the same text.
        /// </summary>
        public static class StripePaymentDescriptions
        {
            public const string smsNotifications = "Sms funds";
            public const string purchaseMinutes = "Calling minutes";
            public const string pdfAccess = "Record pdf";
            public const string recordOrder = "Record pdf";
        }
    }
}
