/*
 * Signup properties that stamp the current Unix seconds and the mobile source when constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Signup
{
    public class MobileSignupEventProperties : SignupEventProperties
    {
        public MobileSignupEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
