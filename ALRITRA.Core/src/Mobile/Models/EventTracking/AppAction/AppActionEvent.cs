/*
 * Builds the app-action tracking event on the Bloomreach event base, keyed either by a cookie or
 * by a user id turned into a string. The identifier that is not used is passed as an empty string.
 * Both constructors store the given properties and stamp the event with the current UTC time in
 * Unix seconds.
 */
using System;
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.AppAction
{
    public class AppActionEvent : BloomreachEvent<AppActionEventProperties>
    {
        public AppActionEvent(string cookie, AppActionEventProperties eventProperties) : base(
            BaseEventTypes.AppAction, registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
            this.TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        
        public AppActionEvent(int userId, AppActionEventProperties eventProperties) : base(
            BaseEventTypes.AppAction, userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
            this.TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
