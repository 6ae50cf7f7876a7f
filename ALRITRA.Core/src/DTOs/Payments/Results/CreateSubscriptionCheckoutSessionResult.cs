/*
 * Checkout-session result that adds SessionId and SessionUrl to BaseApiRequestResult with its
 * error type.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public class CreateSubscriptionCheckoutSessionResult : BaseApiRequestResult<CreateSubscriptionCheckoutSessionError>
    {
        public string SessionId { get; set; }
        public string SessionUrl { get; set; }
    }
}
