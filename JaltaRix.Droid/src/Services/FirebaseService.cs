/*
 * Handles Firebase token refreshes by saving the new push token and, when it changes, moving the
 * Azure Notification Hub registration over to it. The first token is only stored. A later,
 * different token unregisters the old one, is stored, and is registered again under a per-user
 * tag.
 */
using System;
using Android.App;
using Android.Util;
using Firebase.Iid;
using JaltaRix.Data;

namespace JaltaRix.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            try
            {
                string refreshedToken = FirebaseInstanceId.Instance.Token;
                if (String.IsNullOrEmpty(AppSettings.PushToken))
                {
                    AppSettings.PushToken = refreshedToken;
                }
                else
                {
                    // An unchanged token is ignored, so repeated refreshes cause no hub traffic.
                    if (refreshedToken != AppSettings.PushToken)
                    {
                        var azure = new AzureHubRegister();
                        //To fix Existing Azure Hub tags not updated with a firebase token
                        azure.UnregisterWithToken(AppSettings.PushToken);

                        // Stored before Register runs, because Register reads its token from
                        // AppSettings.PushToken.
                        AppSettings.PushToken = refreshedToken;
                        // Re-registration needs both an AuthToken and a nonzero UserID; UserID 42
                        // gives tag tpuser42.
                        if (!String.IsNullOrEmpty(AppSettings.AuthToken))
                        {
                            if (AppSettings.UserID != 0)
                            {
                                azure.Register($"tpuser{AppSettings.UserID}");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
