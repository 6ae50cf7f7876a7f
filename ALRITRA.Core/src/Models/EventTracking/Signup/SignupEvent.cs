/*
 * Builds a signup tracking event keyed either by cookie, with an empty user ID, or by the user ID
 * as a string, with an empty cookie.
 */
using Newtonsoft.Json;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.Signup
{
    public class SignupEvent : BloomreachEvent<SignupEventProperties>
    {
        public SignupEvent(string cookie, SignupEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Signup, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
        }

        public SignupEvent(int userId, SignupEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Signup, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
        }
    }
}
