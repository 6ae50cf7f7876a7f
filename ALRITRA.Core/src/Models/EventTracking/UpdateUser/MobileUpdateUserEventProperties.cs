/*
 * User-update properties that stamp the current Unix seconds and the mobile source when
 * constructed.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.UpdateUser
{
    public class MobileUpdateUserEventProperties : UpdateUserEventProperties
    {
        public MobileUpdateUserEventProperties() : base()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = BaseEventSources.Mobile;
        }
    }
}
