/*
 * Builds the app-navigation tracking event, keyed by a cookie or by a user id turned into a
 * string, with the other identifier left empty. Unlike the app-action event, neither constructor
 * sets the event's TimeStamp here, so the base class decides it.
 */
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.AppNavigation
{
    public class AppNavigationEvent : BloomreachEvent<AppNavigationEventProperties>
    {
        public AppNavigationEvent(string cookie, AppNavigationEventProperties eventProperties) : base(
            BaseEventTypes.AppNavigation, registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
        }

        public AppNavigationEvent(int userId, AppNavigationEventProperties eventProperties) : base(
            BaseEventTypes.AppNavigation, registrationId: userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
        }
    }
}
