/*
 * Navigation properties that stamp the current Unix seconds and the mobile source as soon as they
 * are constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.AppNavigation
{
    public class MobileAppNavigationEventProperties : AppNavigationEventProperties
    {
        public MobileAppNavigationEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
