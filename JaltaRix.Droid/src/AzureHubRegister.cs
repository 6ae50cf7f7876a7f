/*
 * Registers and removes this device with an Azure Notification Hub, keyed by the push token kept
 * in AppSettings. Each method builds a fresh NotificationHub from the hub name and connection
 * string in AppSettings, stores it in the static Hub property, and then records or clears
 * AppSettings.HubRegistrationID. The async methods wrap the same blocking hub calls in Task.Run,
 * while Register and UnregisterWithToken run on the caller's thread, as FirebaseService uses them.
 * Exceptions go to RaygunHelper and are not rethrown, so callers learn the outcome only through
 * HubRegistrationID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using WindowsAzure.Messaging;
using JaltaRix.Data;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.AzureHubRegister))]
namespace JaltaRix.Droid
{
    public class AzureHubRegister : IAzureHubRegister
    {
        /// <summary>
        /// Shared by every instance and overwritten on each call, so it only ever holds the most
        /// recently built hub.
        /// </summary>
        static NotificationHub Hub { get; set; }

        public async Task RegisterAsync(string tag)
        {
            try
            {
                // Task.Run moves the blocking network calls off the caller's thread; an exception
                // thrown inside surfaces at the await and lands in the catch below.
                await Task.Run(() => {
                    // Without a push token there is nothing to register, so the method returns
                    // quietly and leaves HubRegistrationID unchanged.
                    if (!String.IsNullOrEmpty(AppSettings.PushToken))
                    {
                        Hub = new NotificationHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Application.Context);

                        // register for push notifications
                        List<string> tags = new List<string>();
                        tags.Add(tag);

                        // Clearing every registration for the token first leaves exactly one, so
                        // registering tag tpuser5 after tpuser3 keeps only tpuser5.
                        Hub.UnregisterAll(AppSettings.PushToken);
                        var regID = Hub.Register(AppSettings.PushToken, tags.ToArray()).RegistrationId;

                        Log.Debug("AzureHubRegister", "Successful registration of ID " + regID);
                        // The stored ID is the flag that UnregisterAsync and UnregisterWithToken
                        // check before they act.
                        AppSettings.HubRegistrationID = regID;
                        Log.Debug("AzureHubRegister", "Stored registration:[" + regID + "] to AppSettings-AndroidReg");
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task UnregisterAsync()
        {
            try
            {
                await Task.Run(() => {
                    // Acts only when an ID was stored; with none, the call does nothing.
                    if (!String.IsNullOrEmpty(AppSettings.HubRegistrationID))
                    {
                    Hub = new NotificationHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Application.Context);
                    Hub.Unregister();
                    AppSettings.HubRegistrationID = string.Empty;
                    Log.Debug("AzureHubRegister", "Unregistered");
                    }
                });

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task UnregisterAllAsync()
        {
            try
            {
                await Task.Run(() => {
                    // Unlike UnregisterAsync, this runs whether or not an ID is stored and removes
                    // every registration for the current PushToken.
                    Hub = new NotificationHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Application.Context);
                    Hub.UnregisterAll(AppSettings.PushToken);
                    Log.Debug("AzureHubRegister", "Unregistered");

                    AppSettings.HubRegistrationID = string.Empty;
                });

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void UnregisterWithToken(string fbToken)
        {
            try
            {
                // The check uses the stored ID, but removal goes by the token passed in, so a
                // caller can clear an old token's registrations before AppSettings.PushToken is
                // replaced.
                if (!String.IsNullOrEmpty(AppSettings.HubRegistrationID))
                {
                    Hub = new NotificationHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Application.Context);
                    Hub.UnregisterAll(fbToken);
                    AppSettings.HubRegistrationID = string.Empty;
                    Log.Debug("AzureHubRegister", "Unregistered");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Synchronous counterpart of RegisterAsync with the same steps, blocking the caller until
        /// the hub replies.
        /// </summary>
        public void Register(string tag)
        {
            try
            {
                if (!String.IsNullOrEmpty(AppSettings.PushToken))
                {
                    Hub = new NotificationHub(AppSettings.NotificationHubName, AppSettings.NotificationHubConnectionString, Application.Context);

                    // register for push notifications
                    List<string> tags = new List<string>();
                    tags.Add(tag);

                    Hub.UnregisterAll(AppSettings.PushToken);
                    var regID = Hub.Register(AppSettings.PushToken, tags.ToArray()).RegistrationId;

                    Log.Debug("AzureHubRegister", "Successful registration of ID " + regID);
                    AppSettings.HubRegistrationID = regID;
                    Log.Debug("AzureHubRegister", "Stored registration:[" + regID + "] to AppSettings-AndroidReg");

                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
