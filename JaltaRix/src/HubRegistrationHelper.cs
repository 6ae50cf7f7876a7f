using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Newtonsoft.Json;
using JaltaRix.Data;

namespace JaltaRix
{
    public class HubRegistrationHelper
    {
        /// <summary>
        /// Android registers with the notification hub under a per-user tag; other platforms use
        /// native remote-notification registration.
        /// </summary>
        public static async Task Register()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                {
                    var tag = GetUserHubTag();
                    // A user who is not logged in (UserID 0 or less) gets an empty tag, and no
                    // Android registration is attempted.
                    if (!string.IsNullOrEmpty(tag))
                    {
                        await DependencyService.Get<IAzureHubRegister>().RegisterAsync(tag);
                    }
                }
                else
                {
                    DependencyService.Get<INotificationRegister>().RegisterForRemoteNotifications();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static async Task Unregister()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                {
                    await DependencyService.Get<IAzureHubRegister>().UnregisterAllAsync();
                }
                else
                {
                    DependencyService.Get<INotificationRegister>().UnRegisterForRemoteNotifications();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Android skips registration when a registration ID is already stored. The else branch
        /// also runs on Android when a registration exists, and then calls the native register.
        /// </summary>
        public static async Task CheckAndRegister()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Device.Android && !RegistrationExists())
                {
                    var tag = GetUserHubTag();
                    if (!string.IsNullOrEmpty(tag))
                    {
                        await DependencyService.Get<IAzureHubRegister>().RegisterAsync(tag);
                    }
                }
                else
                {
                    DependencyService.Get<INotificationRegister>().RegisterForRemoteNotifications();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static bool RegistrationExists()
        {
            return string.IsNullOrEmpty(AppSettings.HubRegistrationID) ? false : true;
        }

        public static string GetUserHubTag()
        {
            // A user with ID 42 gets the tag "tpuser42".
            return AppSettings.UserID > 0 ? $"tpuser{AppSettings.UserID}" : string.Empty;
        }
    }
}
