/*
 * Checkout session creation errors; ServerError (0) is the sole code.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public enum CreateSubscriptionCheckoutSessionError
    {
        ServerError
    }
}
