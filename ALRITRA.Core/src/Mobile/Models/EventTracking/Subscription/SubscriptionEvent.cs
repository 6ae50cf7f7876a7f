/*
 * Builds the subscription tracking event, keyed by a cookie or by a user id turned into a string,
 * with the other identifier left empty.
 */
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.Subscription
{
    public class SubscriptionEvent : BloomreachEvent<SubscriptionEventProperties>
    {
        public SubscriptionEvent(string cookie, SubscriptionEventProperties eventProperties) : base(
            BaseEventTypes.Subscription, registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
        }
        
        public SubscriptionEvent(int userId, SubscriptionEventProperties eventProperties) : base(
            BaseEventTypes.Subscription, userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
            // Only this constructor copies the payload's timestamp onto the event, so a payload
            // created at Unix second 1000 gives the event 1000 as well. The cookie constructor
            // leaves the event timestamp to the base class.
            this.TimeStamp = eventProperties.TimeStamp;
        }
    }
}
