/*
 * Holds a plan name, card token and app version for creating a subscription, using a token in
 * place of raw card details.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class CreateSubscriptionParamV2
    {
        public string SubscriptionPlan { get; set; }

        public string CardToken { get; set; }

        public string AppVersion { get; set; }
    }
}
