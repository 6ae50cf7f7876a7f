/*
 * Builds the signup tracking event around SignupEventProperties from the shared Core signup
 * namespace. It is keyed by a cookie or by a user id as a string, with the other identifier left
 * empty, and the event TimeStamp is left to the base class.
 */
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.Models.EventTracking.Signup;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.Signup
{
    public class SignupEvent : BloomreachEvent<SignupEventProperties>
    {
        public SignupEvent(string cookie, SignupEventProperties eventProperties) : base(
            BaseEventTypes.Signup, registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
        }
        
        public SignupEvent(int userId, SignupEventProperties eventProperties) : base(
            BaseEventTypes.Signup, userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
        }
    }
}
