/*
 * Implements the push service for Android and registers it with Forms DependencyService. It gets a
 * Firebase token, keeps it in AppSettings and registers it with an Azure Notification Hub under a
 * single tag. The hub, the registration and a pending unregister task live in static properties,
 * so every instance shares them. Unregister clears that cache at once and removes the hub
 * registrations on a background task, which the next Register_Async awaits first. The channel and
 * group ids defined here are also used by MainActivity when it creates notification channels.
 */
using Android.App;
using Android.Content;
using System.Threading.Tasks;
using JaltaRix.Droid.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Droid.SelmeVan;
using Firebase.Messaging;
using WindowsAzure.Messaging;
using JaltaRix.Data;
using Xamarin.Forms;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.PushNotificationService))]
namespace JaltaRix.Droid
{
    public class PushNotificationService : IPushNotificationService
    {
        /// <summary>
        /// Read by MainActivity when it creates channels; changing a value creates a new channel id
        /// on the device.
        /// </summary>
        public static string VideoCallChannel = "tp_videocall";
        public static string BackgroundChannel = "tp_background";
        public static string ForegroundChannel = "tp_foreground";
        public static string NotificationGroup = "tp_notification_group";

        /// <summary>
        /// Shared by every instance, so registering through one instance is visible to all the
        /// others.
        /// </summary>
        static NotificationHub CurrentHub { get; set; }
        static Registration CurrentRegistration { get; set; }
        static Task PendingUnregister { get; set; }

        /// <summary>
        /// Re-registers only when the token changed, the hub was just created, or no registration
        /// is cached. For example, if the stored token is "A" and Firebase returns "B", then "B" is
        /// stored and a new registration is made.
        /// </summary>
        public async Task<bool> Register_Async()
        {

            try
            {
                // Waits for a running UnregisterAll so it cannot finish after, and remove, the
                // registration made below.
                if (PendingUnregister != null)
                {
                    await PendingUnregister;
                }

                string pushToken = await TryGetPushToken_Async();

                bool forceRefresh = false;
                if (!string.IsNullOrEmpty(pushToken))
                {
                    if (string.IsNullOrEmpty(AppSettings.PushToken) || AppSettings.PushToken != pushToken)
                    {
                        AppSettings.PushToken = pushToken;
                        forceRefresh = true;
                    }

                    if (CurrentHub == null)
                    {
                        CurrentHub = CreateHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Android.App.Application.Context);
                        forceRefresh = true;
                    }

                    if (CurrentRegistration == null || forceRefresh)
                    {
                        CurrentRegistration = await CreateRegistration_Async(CurrentHub, AppSettings.PushToken);
                        AppSettings.HubRegistrationID = CurrentRegistration.RegistrationId;
                    }
                }
                else
                {
                    var noPushTokenException = new Exception("Could not get Firebase PushToken");
                    noPushTokenException.Data.Add("UserID", AppSettings.UserID);

                    RaygunHelper.SendInBackground(noPushTokenException);
                }

                // An empty token skips registration, so the result reflects any registration
                // cached earlier: a previous success still returns true.
                return CurrentRegistration != null && CurrentRegistration.RegistrationId != null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Clearing the cached hub, the registration and the stored token forces Register_Async to
        /// build both again. PendingUnregister is left as is, so it is still awaited.
        /// </summary>
        public async Task<bool> ResetAndRegister_Async()
        {
            try
            {
                CurrentHub = null;
                CurrentRegistration = null;
                AppSettings.PushToken = string.Empty;

                return await Register_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Makes up to 10 attempts with no delay between them. Offline, each attempt returns empty
        /// at once, so the result is an empty string almost immediately.
        /// </summary>
        public async Task<string> TryGetPushToken_Async()
        {
            string returnToken = string.Empty;
            for (int count = 0; count < 10; count++)
            {
                string pushToken = await GetAndroidPushToken_Async();

                if (!string.IsNullOrEmpty(pushToken))
                {
                    returnToken = pushToken;
                    break;
                }
            }

            return returnToken;
        }

        /// <summary>
        /// Returns empty when there is no internet access or when Firebase throws; errors are
        /// reported with the user id attached.
        /// </summary>
        public async Task<string> GetAndroidPushToken_Async()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var currentToken = await FirebaseMessaging.Instance.GetToken().ToAwaitableTask();

                    return currentToken.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("userID", AppSettings.UserID);

                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        public NotificationHub CreateHub(string hubName, string hubConnectionString, Context context)
        {
            return new NotificationHub(hubName, hubConnectionString, context);
        }

        public Registration CreateRegistration(NotificationHub hub, string pushToken)
        {
            var registrationTags = new System.Collections.Generic.List<string>
            {
                PushNotificationHelper.NotificationHubTag()
            };

            return hub.Register(pushToken, registrationTags.ToArray());
        }

        /// <summary>
        /// Runs the same synchronous Register call on a thread-pool thread so the awaiting caller's
        /// thread is not held.
        /// </summary>
        public async Task<Registration> CreateRegistration_Async(NotificationHub hub, string pushToken)
        {
            var registrationTags = new System.Collections.Generic.List<string>
            {
                PushNotificationHelper.NotificationHubTag()
            };

            return await Task.Run(() => hub.Register(pushToken, registrationTags.ToArray()));
        }

        /// <summary>
        /// Captures the hub and token in locals before the statics are cleared, because the
        /// background task runs later. The return value reflects only the VoIP flag and not whether
        /// hub removal succeeded. With no cached hub, nothing is removed and the same flag is
        /// returned.
        /// </summary>
        public bool Unregister()
        {
            try
            {
                if (CurrentHub != null)
                {
                    var hub = CurrentHub;
                    var pushToken = AppSettings.PushToken;
                    CurrentHub = null;
                    CurrentRegistration = null;
                    AppSettings.HubRegistrationID = string.Empty;
                    PendingUnregister = Task.Run(() =>
                    {
                        try
                        {
                            hub.UnregisterAll(pushToken);
                        }
                        catch (Exception unregisterException)
                        {
                            RaygunHelper.SendInBackground(unregisterException);
                        }
                    });
                }

                return !AppSettings.VoipRegistered;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                CurrentHub = null;
                CurrentRegistration = null;
                AppSettings.HubRegistrationID = string.Empty;

                return false;
            }
        }

        public async Task<bool> UnregisterAsync()
        {
            // As Unregister, through the head's hub register: UnregisterAll(PushToken), HubRegistrationID cleared.
            await new AzureHubRegister().UnregisterAllAsync();
            // Unlike Unregister, the removal is awaited inline and PendingUnregister is untouched.
            // Exceptions are not caught here and go to the caller, and in that case the cache is
            // not cleared.
            CurrentHub = null;
            CurrentRegistration = null;
            return !AppSettings.VoipRegistered;
        }

        public bool RegisterVoip()
        {
            throw new NotImplementedException();
        }

        public bool UnregisterVoip()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads only the in-memory cache, so after a process restart it returns empty until
        /// Register_Async runs again.
        /// </summary>
        public string GetRegistration()
        {
            if (CurrentRegistration != null)
            {
                return CurrentRegistration.RegistrationId;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
