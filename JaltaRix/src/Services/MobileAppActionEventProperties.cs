/*
 * Fills app-action event properties at construction with a UTC Unix-seconds timestamp, a mobile
 * source tag, and the device model, platform name and OS version.
 */
using System;
using ALRITRA.Core.Models.EventTracking;
using ALRITRA.Core.Models.EventTracking.AppAction;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Services
{
    public class MobileAppActionEventProperties : AppActionEventProperties
    {
        public MobileAppActionEventProperties( )
        {
            // Whole seconds since the epoch, so events within one second share a value.
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds( );
            Source = BaseEventSources.Mobile;

            Device = DeviceInfo.Model;
            OperatingSystem = Xamarin.Forms.Device.RuntimePlatform;
            OperatingSystemVersion = DeviceInfo.VersionString;
        }
    }
}
