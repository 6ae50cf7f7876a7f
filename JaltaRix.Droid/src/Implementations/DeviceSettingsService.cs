/*
 * Opens Android settings screens for shared code: the app's own settings page through
 * Xamarin.Essentials, and the fingerprint enrollment screen through a settings intent started from
 * the Forms context.
 */
using System;
using JaltaRix.XamarinCore.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.DeviceSettingsService))]
namespace JaltaRix.Droid.Implementations
{
    public class DeviceSettingsService : IDeviceSettingsService
    {
        public void OpenAppSettings()
        {
        }

        [Obsolete]
        public void OpenNativeDeviceSettings()
        {
            AppInfo.ShowSettingsUI();
        }

        [Obsolete]
        public void OpenTPSettings()
        {
            Forms.Context.StartActivity(new Android.Content.Intent(Android.Provider.Settings.ActionFingerprintEnroll));
        }
    }
}
