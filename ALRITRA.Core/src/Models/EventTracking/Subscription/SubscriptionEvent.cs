/*
 * Holds subscription event kinds, store names, and the subscription tracking event. The event is
 * keyed either by cookie with an empty user ID, or by user ID with an empty cookie. Only the
 * user-ID constructor copies the properties' timestamp onto the event.
 */
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.Subscription
{
    public static class SubscriptionEventTypes
    {
        public static string Initial = "initial";
        public static string Renewal = "renewal";
        public static string Cancellation = "cancellation";
        public static string Upgrade = "upgrade";
        public static string Downgrade = "downgrade";
        public static string Refund = "refund";
    }
    /// <summary>
    /// Callers pick the store value through these member names; the string each one holds is what
    /// gets sent.
    /// </summary>
    public static class SubscriptionStores
    {
        public static string Initial = "apple";
        public static string Renewal = "google";
        public static string Stripe = "stripe";
    }
    public class SubscriptionEvent : BloomreachEvent<SubscriptionEventProperties>
    {
        public SubscriptionEvent(string cookie, SubscriptionEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Subscription, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
        }

        public SubscriptionEvent(int userId, SubscriptionEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Subscription, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
            // The event time is taken from the properties rather than from the clock, so a mobile
            // subclass's construction time, or a caller-set time, carries over.
            TimeStamp = eventProperties.TimeStamp;
        }
    }
}
