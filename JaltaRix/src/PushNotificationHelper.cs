/*
 * Registers and unregisters the device for standard and VoIP push notifications through the
 * platform IPushNotificationService, and builds the notification hub tag. State lives in
 * AppSettings, where HubRegistrationID and VoipRegistrationId are cleared before each unregister
 * call. VoIP work is done only on iOS; Android reports VoIP success without a call. Every public
 * method catches exceptions, reports them via RaygunHelper and returns false, so callers see a
 * bool rather than a throw.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using Xamarin.Forms;

namespace JaltaRix
{
    public static class PushNotificationHelper
    {
        /// <summary>
        /// The VoIP step runs even when standard registration returned false; the result is true
        /// only when both succeed.
        /// </summary>
        public async static Task<bool> Register_Async()
        {
            
            try
            {
                //first register for standard push notifications
                var pushResult = await DependencyService.Get<IPushNotificationService>().Register_Async();

                //then for voip push notifications
                var voipResult = RegisterForVoipNotifications();

                return (pushResult && voipResult);
            }
            catch(Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async static Task<bool> Unregister_Async()
        {
            try
            {
                // Cleared before the service call, so RegistrationExists reports false even if the
                // unregister then fails or throws.
                AppSettings.HubRegistrationID = string.Empty;

                //Unregister standard push notifications
                var pushResult = await DependencyService.Get<IPushNotificationService>().UnregisterAsync();

                //Unregister voip push notification
                var voipResult = UnregisterForVoipNotifications();

                return pushResult && voipResult;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Synchronous counterpart of Unregister_Async with the same order of steps.
        /// </summary>
        public static bool Unregister()
        {
            try
            {
                AppSettings.HubRegistrationID = string.Empty;

                //Unregister standard push notifications
                var pushResult = DependencyService.Get<IPushNotificationService>().Unregister();

                //Unregister voip push notification
                var voipResult = UnregisterForVoipNotifications();

                return pushResult && voipResult;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Asks the OS to register for Voip push notifications if the user is on IOS
        /// Will return true if the user in on ANdroid
        /// </summary>
        /// <returns></returns>
        public static bool RegisterForVoipNotifications()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return DependencyService.Get<IPushNotificationService>().RegisterVoip();
                
                // True on Android; any platform other than iOS or Android gets false.
                return Device.RuntimePlatform == Device.Android;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
            
        }

        /// <summary>
        /// Unregistiers the app from VOIP push notification when the user is on IOS. Returns true when in Android
        /// </summary>
        /// <returns></returns>
        public static bool UnregisterForVoipNotifications()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Cleared first, so VoipRegistrationExists is false even if UnregisterVoip
                    // fails.
                    AppSettings.VoipRegistrationId = string.Empty;
                    return DependencyService.Get<IPushNotificationService>().UnregisterVoip();
                }

                return Device.RuntimePlatform == Device.Android;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
            
        }

        public static bool RegistrationExists()
        {
            return !string.IsNullOrEmpty(AppSettings.HubRegistrationID);
        }

        public static bool VoipRegistrationExists()
        {
            return !string.IsNullOrEmpty(AppSettings.VoipRegistrationId);
        }

        /// <summary>
        /// With LastAuthorizedUserID "42" and UserID 0, the tag is "tpuser42". With UserID 7, it is
        /// "tpuser7". An empty or non-numeric stored ID fails the parse and falls back to UserID,
        /// so with no user the tag is "tpuser0".
        /// </summary>
        public static string NotificationHubTag() {
            if (Device.RuntimePlatform == Device.Android || !string.IsNullOrEmpty(AppSettings.LastAuthorizedUserID))
            {
                if (int.TryParse(AppSettings.LastAuthorizedUserID, out var lastId))
                {
                    if (lastId > 0 && AppSettings.UserID == 0)
                        return $"tpuser{lastId}";
                }
            }

            return $"tpuser{AppSettings.UserID}";
        }
    }
}
