/*
 * Builds a user-update payload keyed either by cookie or by user ID string. It passes a null event
 * type to the base class.
 */
using Newtonsoft.Json;
using System;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.UpdateUser
{
    public class UpdateUserEvent : BloomreachEvent<UpdateUserEventProperties>
    {
        public UpdateUserEvent(string cookie, UpdateUserEventProperties eventProperties) :
            base(eventType: null, userId: "", cookie: cookie)
        {
            Properties = eventProperties;

            // The event timestamp is cleared and update_timestamp is set to the current Unix
            // seconds, so this is sent as a profile update.
            TimeStamp = null;
            UpdateTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public UpdateUserEvent(int userId, UpdateUserEventProperties eventProperties) :
            base(eventType: null, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;

            TimeStamp = null;
            UpdateTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
