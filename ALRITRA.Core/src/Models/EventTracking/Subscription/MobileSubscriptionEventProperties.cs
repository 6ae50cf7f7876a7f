/*
 * Subscription properties that stamp the current Unix seconds and the mobile source when
 * constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Subscription
{
    public class MobileSubscriptionEventProperties : SubscriptionEventProperties
    {
        public MobileSubscriptionEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
