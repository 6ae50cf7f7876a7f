/*
 * Builds a matched tracking event keyed either by cookie, with an empty user ID, or by the user ID
 * as a string, with an empty cookie.
 */
using Newtonsoft.Json;
using ALRITRA.Core.ThirdParty.Bloomreach;

namespace ALRITRA.Core.Models.EventTracking.Matched
{
    public class MatchedEvent : BloomreachEvent<MatchedEventProperties>
    {
        public MatchedEvent(string cookie, MatchedEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Matched, userId: "", cookie: cookie)
        {
            Properties = eventProperties;
        }

        public MatchedEvent(int userId, MatchedEventProperties eventProperties) :
            base(eventType: BaseEventTypes.Matched, userId: userId.ToString(), cookie: "")
        {
            Properties = eventProperties;
        }
    }
}
