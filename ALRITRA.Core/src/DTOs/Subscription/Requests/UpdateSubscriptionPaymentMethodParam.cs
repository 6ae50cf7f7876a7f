/*
 * Holds the card token to use as the subscription's payment method.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class UpdateSubscriptionPaymentMethodParam
    {
        public string CardToken { get; set; }
    }
}
