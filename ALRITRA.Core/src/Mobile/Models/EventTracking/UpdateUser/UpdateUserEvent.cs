/*
 * Builds a user-profile update rather than a typed event. eventType is null, the event TimeStamp
 * is set to null, and UpdateTimeStamp gets the current UTC Unix seconds instead. Identity follows
 * the same rule as the other events: a cookie or a user id as a string, with the other left empty.
 */
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.UpdateUser
{
    public class UpdateUserEvent : BloomreachEvent<UpdateUserEventProperties>
    {
        public UpdateUserEvent(string cookie, UpdateUserEventProperties eventProperties) : base(eventType: null,
            registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
            this.TimeStamp = null;
            this.UpdateTimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public UpdateUserEvent(int userId, UpdateUserEventProperties eventProperties) : base(eventType: null, registrationId: userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
            this.TimeStamp = null;
            this.UpdateTimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
