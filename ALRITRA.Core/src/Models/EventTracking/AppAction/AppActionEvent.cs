/*
 * Builds an app-action tracking event in one of two ways. With a cookie, the user ID is empty.
 * With an integer user ID, the ID is passed as its decimal string and the cookie is empty.
 */
using Newtonsoft.Json;
using System;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.AppAction
{
    public class AppActionEvent : BloomreachEvent<AppActionEventProperties>
    {
        public AppActionEvent(string cookie, AppActionEventProperties eventProperties) :
            base(eventType: BaseEventTypes.AppAction, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
            // The time is stamped when the object is built, in whole Unix seconds, not when it is
            // sent.
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public AppActionEvent(int userId, AppActionEventProperties eventProperties) :
            base(eventType: BaseEventTypes.AppAction, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
