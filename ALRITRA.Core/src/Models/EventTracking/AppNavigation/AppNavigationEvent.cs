/*
 * Builds an app-navigation tracking event keyed either by cookie, with an empty user ID, or by the
 * user ID string, with an empty cookie. Unlike the app-action event, it sets no timestamp itself.
 */
using Newtonsoft.Json;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.AppNavigation
{
    public class AppNavigationEvent : BloomreachEvent<AppNavigationEventProperties>
    {
        public AppNavigationEvent(string cookie, AppNavigationEventProperties eventProperties) :
            base(eventType: BaseEventTypes.AppNavigation, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
        }

        public AppNavigationEvent(int userId, AppNavigationEventProperties eventProperties) :
            base(eventType: BaseEventTypes.AppNavigation, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
        }
    }
}
