/*
 * Builds the consent tracking event, keyed by a cookie or by a user id turned into a string, with
 * the other identifier passed as an empty string. Neither constructor sets the event-level
 * TimeStamp.
 */
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Mobile.Models.EventTracking.Consent
{
    public class ConsentEvent : BloomreachEvent<ConsentEventProperties>
    {
        public ConsentEvent(string cookie, ConsentEventProperties eventProperties) : base(
            BaseEventTypes.Consent, registrationId: "", cookie: cookie)
        {
            this.Properties = eventProperties;
        }
        
        public ConsentEvent(int userId, ConsentEventProperties eventProperties) : base(
            BaseEventTypes.Consent, userId.ToString(), cookie: "")
        {
            this.Properties = eventProperties;
        }
    }
}
