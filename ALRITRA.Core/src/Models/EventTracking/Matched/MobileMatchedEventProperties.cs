/*
 * Matched properties that stamp the current Unix seconds and the mobile source when constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Matched
{
    public class MobileMatchedEventProperties : MatchedEventProperties
    {
        public MobileMatchedEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
