/*
 * Consent properties that stamp the current Unix seconds and the mobile source when constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Consent
{
    public class MobileConsentEventProperties : ConsentEventProperties
    {
        public MobileConsentEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
