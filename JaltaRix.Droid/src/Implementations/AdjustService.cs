/*
 * Implements the shared Adjust tracking interface on Android and registers it with the
 * Xamarin.Forms DependencyService. Events go straight to the Adjust SDK by token, and a
 * subscription plan id is first mapped to its event token. The tracking-authorization members do
 * nothing on Android.
 */
using Com.Adjust.Sdk;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.AdjustService))]
namespace JaltaRix.Droid.Implementations
{
    public class AdjustService : Interfaces.IAdjustService
    {
        public void TrackEvent(string eventToken)
        {
            var adjEvent = new AdjustEvent(eventToken);
            Com.Adjust.Sdk.Adjust.TrackEvent(adjEvent);
        }

        public void TrackSubscriptionUpgrade(string subscriptionPlanId)
        {
            var token = string.Empty;

            // Only the two listed plan ids get a token. Any other id leaves token empty, and that
            // empty token is still passed to TrackEvent.
            switch (subscriptionPlanId)
            {
                case "com.dranevel.subscription.tier1":
                    token = "<ADJUST_EVENT_TOKEN_TIER1>";
                    break;
                case "com.dranevel.subscription.tier2":
                    token = "<ADJUST_EVENT_TOKEN_TIER2>";
                    break;
            }

            TrackEvent(token);
        }

        // ATT is for ios only
        public void RequestTrackingAuthorization()  { }

        // ATT is for ios only
        public int GetAppTrackingAuthorizationStatus() { return -1; }
    }
}
