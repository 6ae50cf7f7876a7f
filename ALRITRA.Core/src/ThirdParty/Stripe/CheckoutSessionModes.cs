/*
 * Holds the string values for a Stripe Checkout session's mode, so callers can share them instead
 * of repeating literals.
 */
namespace ALRITRA.Core.ThirdParty.Stripe
{
    /// <summary>
    /// https://stripe.com/docs/api/checkout/sessions/create#create_checkout_session-mode
    /// </summary>
    public static class CheckoutSessionModes
    {
        public const string Payment = "payment";
        public const string Setup = "setup";
        public const string Subscription = "subscription";
    }
}
