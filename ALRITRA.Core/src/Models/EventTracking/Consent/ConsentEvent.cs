/*
 * Builds a consent tracking event keyed either by cookie, with an empty user ID, or by the user ID
 * as a string, with an empty cookie. Properties are stored as given.
 */
using Newtonsoft.Json;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.Consent
{
    public class ConsentEvent : BloomreachEvent<ConsentEventProperties>
    {
        public ConsentEvent(string cookie, ConsentEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Consent, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
        }

        public ConsentEvent(int userId, ConsentEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Consent, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
        }
    }
}
