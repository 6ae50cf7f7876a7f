/*
 * Holds the card token, target plan ID and app version for a subscription upgrade.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class UpgradeSubscriptionParam
    {
        public string CardToken { get; set; }
        public string PlanID { get; set; }
        public string AppVersion { get; set; }
    }
}
