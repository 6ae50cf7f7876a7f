/*
 * Boots the Android side of the Xamarin.Forms app and relays Android events into it. OnCreate runs
 * the startup steps in a fixed order: service setup, crash reporting, theme, platform plugins,
 * analytics, notification channels, Forms initialisation, and then loading the App. It also
 * handles launch intents that carry accept or decline call extras. OnActivityResult stages files
 * picked by the user as temporary vault uploads and resumes the upload queue. The nested receiver
 * reports finished DownloadManager jobs through MessagingCenter, and the static CurrentInstance
 * exposes the latest created activity.
 */
using System.Linq;
using System.IO;
using System;
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Mindscape.Raygun4Net;
using Application = Android.App.Application;
using JaltaRix.Data;
using JaltaRix.Droid.Helpers;
using Com.Adjust.Sdk;
using static Xamarin.Essentials.Platform;
using Firebase;
using Firebase.Analytics;
using FFImageLoading.Forms.Platform;
using JaltaRix.Models.Vault.Helpers;
using Android.Content;
using JaltaRix.Models.Vault;
using Guid = System.Guid;
using Xamarin.Forms.Platform.Android;
using Boolean = System.Boolean;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using Acr.UserDialogs;
using JaltaRix.Services.Interfaces;

namespace JaltaRix.Droid
{
    [Activity(Label = "DraneVel", Icon = "@drawable/icon", Theme = "@style/Theme.Splash", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Listens for DownloadManager completion broadcasts through the attributes alone. It sends
        /// "DownloadComplete" with true when the finished id resolves to a file URI, and false when
        /// it does not. Exceptions are reported rather than thrown back to the system.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = true)]
        [IntentFilter(new[] { DownloadManager.ActionDownloadComplete })]
        public class DownloadBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    // 0 is the fallback used when the extra is absent, so a broadcast without a
                    // download id sends no message.
                    long downloadedTask = intent.GetLongExtra(DownloadManager.ExtraDownloadId, 0);

                    if (downloadedTask != 0)
                    {
                        DownloadManager dm = (DownloadManager)Application.Context.GetSystemService(DownloadService);
                        Android.Net.Uri returnedDownloadUri = dm.GetUriForDownloadedFile(downloadedTask);
                        string mimeType = dm.GetMimeTypeForDownloadedFile(downloadedTask);

                        // DownloadManager gives no URI for a download that did not complete
                        // successfully, so subscribers receive false for it.
                        if (returnedDownloadUri == null)
                        {
                            MessagingCenter.Send(Xamarin.Forms.Application.Current, "DownloadComplete", false);
                        }
                        else
                        {
                            MessagingCenter.Send(Xamarin.Forms.Application.Current, "DownloadComplete", true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }
        }

        private DownloadBroadcastReceiver _downloadCompleteReceiver;
        /// <summary>
        /// Set only after Forms.Init has returned. If OnCreate throws before that point,
        /// OnBackPressed keeps ignoring every press, including the default back behaviour.
        /// </summary>
        private Boolean _xamarinHasInit = false;

        /// <summary>
        /// Overwritten on each OnCreate, so it always points at the most recently created activity
        /// instance.
        /// </summary>
        public static MainActivity CurrentInstance;

        /// <summary>
        /// The order of these steps matters. Startup.Init must run before Startup.ServiceProvider
        /// is read by ExponeaSetup and LoadApplication. Forms.Init must run before the App is
        /// loaded and before popup handling is used. Each failure in the try stops every step after
        /// it and is reported to Raygun.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            Startup.Init();
            CurrentInstance = this;

            // Attached outside the try so that the catch below can report through
            // RaygunClient.Current even when the first step fails.
            RaygunClient.Attach(AppSettings.RaygunApiKey);

            try
            {
                Plugin.Fingerprint.CrossFingerprint.SetCurrentActivityResolver(() => this);

                // Assigned before base.OnCreate and Forms.Init so they are in place when Forms
                // builds its toolbar and tabs.
                FormsAppCompatActivity.ToolbarResource = Resource.Layout.toolbar;
                FormsAppCompatActivity.TabLayoutResource = Resource.Layout.tabs;

                // Android accepts window features only before content is set. The theme then
                // switches from the splash theme in the Activity attribute to the main theme
                // before base.OnCreate inflates anything.
                Window.RequestFeature(WindowFeatures.ActionBar);
                SetTheme(Resource.Style.MainTheme);

                base.OnCreate(bundle);

                Xamarin.Essentials.Platform.Init(this, bundle);

                AppCenter.Start("APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));

                UserDialogs.Init(this);

                AdjustConfig config = new AdjustConfig(this, AppSettings.AdjustAppToken, AppSettings.AdjustEnvironment);
                Adjust.OnCreate(config);

                // The result is ignored here. What matters is the side effect: the activity is
                // finished when Play Services are missing and the user cannot resolve the problem.
                IsPlayServicesAvailable();
                CreateNotificationChannels();

                CachedImageRenderer.Init(true);

                if (_downloadCompleteReceiver == null)
                {
                    _downloadCompleteReceiver = new DownloadBroadcastReceiver();
                }

                // Firebase must be initialised before ExponeaSetup and before the App is loaded,
                // since both run later in this method.
                FirebaseApp app = FirebaseApp.InitializeApp(this);
                FirebaseAnalytics.GetInstance(this);

                Xamarin.Forms.Forms.Init(this, bundle);
                _xamarinHasInit = true;

                ExponeaSetup();

                // Reuses an App that already exists in the process, for example when the activity
                // is created again. Otherwise a new App is resolved from the service provider.
                if (Xamarin.Forms.Application.Current != null)
                {
                    LoadApplication(Xamarin.Forms.Application.Current);
                }
                else
                {
                    LoadApplication(Startup.ServiceProvider.GetService<App>());
                }

                //Handle Intent from calling Notifications
                if (this.Intent.HasExtra("AcceptCallID"))
                {
                    //When the app isn't running, the app will call the main activity but then get that intent from the notification
                    //and raise the call.
                    NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;
                    // Removes the notification with id 1234 before the call is handled; the same
                    // id is used in the decline branch.
                    notificationManager.Cancel(1234);

                    var answered = false;
                    var callID = this.Intent.GetStringExtra("AcceptCallID");

                    var intentUserName = this.Intent.GetStringExtra("AcceptCallIDCaller");

                    if (!string.IsNullOrWhiteSpace(intentUserName))
                    {
                        // The stored caller name is replaced only when the extra holds visible
                        // text; an empty or whitespace value keeps the old name.
                        Data.UserData.CoparentName = intentUserName;
                    }

                    // The call id arrives as a string. "42" parses to 42 and is accepted, while a
                    // missing or non-numeric value makes TryParse fail, so the call is skipped.
                    answered = int.TryParse(callID, out int cID);


                    if (answered)
                    {
                        App.VideoCallingService.AcceptIncomingVideoCallNotification(cID);
                    }
                }
                else if (this.Intent.HasExtra("DeclineCallID"))
                {
                    //When the app isn't running, the app will call the main activity but then get that intent from the notification
                    //and raise the call.
                    NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;
                    notificationManager.Cancel(1234);

                    var declined = false;
                    var callID = this.Intent.GetStringExtra("DeclineCallID");
                    // Parsed the same way as the accept branch, so a non-numeric id declines
                    // nothing.
                    declined = int.TryParse(callID, out int cID);

                    if (declined)
                    {
                        App.VideoCallingService.DeclineIncomingVideoCallNotification(cID);
                    }
                }

                // Runs last, which means any exception earlier in the try also skips popup
                // initialisation.
                InitPopupPlugin();
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }


        /// <summary>
        /// Registers the Exponea SDK implementation with DependencyService before the tracking
        /// service is resolved and initialised. It has its own try, so a failure here is reported
        /// without aborting OnCreate.
        /// </summary>
        void ExponeaSetup()
        {
            try
            {
                DependencyService.Register<Exponea.IExponeaSdk, Exponea.ExponeaSdk>();

                // GetService returns null when nothing is registered; the resulting exception on
                // Init is caught below.
                var eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();
                eventTrackingService.Init();
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On API 33 and above, asks for the post-notification permission at every start until it
        /// is granted. The result arrives in OnRequestPermissionsResult with request code 0.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            // Check (Android 13.0+) if post notification permission is not granted.
            var permissions = new string[] { Manifest.Permission.PostNotifications };
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                if (this.CheckSelfPermission(Manifest.Permission.PostNotifications) != Permission.Granted)
                {
                    RequestPermissions(permissions, 0);
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Adjust session tracking relies on OnResume and OnPause being reported in pairs.
            Adjust.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            Adjust.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }

        /// <summary>
        /// When the OS major version is 13 or higher and the request includes read or write
        /// external storage, those entries are marked Granted before the results are forwarded. For
        /// example, permissions [ReadExternalStorage, Camera] with results [Denied, Granted] give
        /// indexRead 0, so the results become [Granted, Granted].
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (DeviceInfo.Version.Major >= 13 && (permissions.Where(p => p.Equals(Manifest.Permission.WriteExternalStorage)).Any() ||
                permissions.Where(p => p.Equals(Manifest.Permission.ReadExternalStorage)).Any()))
            {
                int index = Array.IndexOf(permissions, Manifest.Permission.WriteExternalStorage);
                int indexRead = Array.IndexOf(permissions, Manifest.Permission.ReadExternalStorage);

                if (index != -1 && index < permissions.Length)
                    grantResults[index] = Permission.Granted;

                if (indexRead != -1 && indexRead < permissions.Length)
                    grantResults[indexRead] = Permission.Granted;
            }

            // Xamarin.Essentials completes its own pending permission requests only when it
            // receives the results here.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Handles results for request code 1234 only when the result is Ok. Several picked items
        /// arrive in ClipData, and a single item arrives in Data. Each item that resolves to a real
        /// path gets a new GUID, a temporary upload record and a file written at the GUID's output
        /// path; the upload queue is resumed afterwards. Because the method is async void,
        /// everything runs inside the try so exceptions are reported rather than crashing.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == 1234 && resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        if (data.ClipData != null)
                        {
                            for (int i = 0; i < data.ClipData.ItemCount; i++)
                            {
                                var item = data.ClipData.GetItemAt(i);
                                var fileUri = item.Uri;

                                var tempGuid = Guid.NewGuid().ToString();
                                var type = CurrentActivity.ContentResolver.GetType(fileUri);
                                // A null path skips this item quietly; the other items are still
                                // processed.
                                var path = ImageHelper.GetRealPathFromURI(fileUri);

                                if (path != null)
                                {
                                    var fileName = Path.GetFileName(path);

                                    string tempLocalFilePath = TPLocalVaultFileHelper.GetOutputPath(tempGuid);
                                    
                                    // Stays null when the upload manager has no parent item set.
                                    string tempLocalFileParentItemID = App.VaultUploadManager.AndroidUploadParentItemID?.ToString();

                                    // The bytes written come from ImageHelper rather than from a
                                    // plain copy of the source file.
                                    byte[] fullImage = ImageHelper.RotateImage(path, 1.0f, 100);

                                    var tempLocalFile = new TPTempVaultUpload
                                    {
                                        Guid = tempGuid,
                                        FileName = fileName ?? "",
                                        ParentItemID = tempLocalFileParentItemID
                                    };

                                    // The record is added before the bytes are written. If the
                                    // write throws, the record stays registered and control jumps
                                    // to the catch, which skips the remaining items, ResumeQueue
                                    // and the base call.
                                    TPTempVaultUploadHelper.AddTempLocalFile(tempLocalFile);
                                    File.WriteAllBytes(tempLocalFilePath, fullImage);
                                }
                            }

                            // Resumed once after the loop, even when no item produced a path.
                            await App.VaultUploadManager.ResumeQueue();
                        }
                        else
                        {
                            var uri = data.Data;

                            var tempGuid = Guid.NewGuid().ToString();
                            var type = CurrentActivity.ContentResolver.GetType(uri);
                            var path = ImageHelper.GetRealPathFromURI(uri);

                            if (path != null)
                            {
                                var fileName = Path.GetFileName(path);

                                string tempLocalFilePath = TPLocalVaultFileHelper.GetOutputPath(tempGuid);

                                string tempLocalFileParentItemID = App.VaultUploadManager.AndroidUploadParentItemID?.ToString();

                                byte[] fullImage = ImageHelper.RotateImage(path, 1.0f, 100);

                                var tempLocalFile = new TPTempVaultUpload
                                {
                                    Guid = tempGuid,
                                    FileName = fileName ?? "",
                                    ParentItemID = tempLocalFileParentItemID
                                };

                                TPTempVaultUploadHelper.AddTempLocalFile(tempLocalFile);
                                File.WriteAllBytes(tempLocalFilePath, fullImage);
                            }

                            await App.VaultUploadManager.ResumeQueue();
                        }
                    }
                }

                // Reached only after staging and the awaited queue resume have finished without an
                // exception.
                base.OnActivityResult(requestCode, resultCode, data);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Does nothing until Forms has initialised. After that, the popup plugin receives the
        /// press and is given base.OnBackPressed as the fallback action. When SendBackPressed
        /// returns true, the press is also broadcast as "AndroidBackPressed".
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_xamarinHasInit)
                {
                    if (Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed))
                    {
                        MessagingCenter.Send(this, "AndroidBackPressed");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns true only on Success. A user-resolvable error returns false and takes no further
        /// action. Any other error finishes the activity, and exceptions also give false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            try
            {
                int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

                if (resultCode != Android.Gms.Common.ConnectionResult.Success)
                {
                    if (Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        return false;
                    }
                    else
                    {
                        // Finish only schedules the activity to close, so OnCreate still runs its
                        // remaining steps after this returns.
                        Finish();
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Channels exist only on API 26 and above. The group is created first so the background
        /// and foreground channels can attach to it by id. Each channel is built in its own try, so
        /// one failure does not stop the others.
        /// </summary>
        private void CreateNotificationChannels()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;
                    notificationManager.CreateNotificationChannelGroup(new NotificationChannelGroup(PushNotificationService.NotificationGroup, "New Messages And Events"));

                    CreateBackgroundChannel();
                    CreateForegroundChannel();
                    CreateVideoCallChannel();
                }
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        private void CreateBackgroundChannel()
        {
            try
            {
                NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;

                //Create Channel where backgrounded app notifications are created
                NotificationChannel backgroundChannel = new NotificationChannel(PushNotificationService.BackgroundChannel, "(Background) New Messages And Calendar Events", NotificationImportance.Default)
                {
                    Description = "New messages and calendar events received when DraneVel is running in the background.",
                    Group = PushNotificationService.NotificationGroup
                };

                // Only the background channel turns on badges explicitly.
                backgroundChannel.SetShowBadge(true);
                notificationManager.CreateNotificationChannel(backgroundChannel);
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        private void CreateForegroundChannel()
        {
            try
            {
                NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;

                //Create Channel where foregrounded app notifications are created
                NotificationChannel foregroundChannel = new NotificationChannel(PushNotificationService.ForegroundChannel, "(Foreground) New Messages And Calendar Events", NotificationImportance.Default)
                {
                    Description = "New messages and calendar events received when DraneVel is running.",
                    Group = PushNotificationService.NotificationGroup
                };

                notificationManager.CreateNotificationChannel(foregroundChannel);
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds the call channel at Max importance with the default ringtone, vibration, lights
        /// and full lockscreen visibility. It is not assigned to the message group.
        /// </summary>
        private void CreateVideoCallChannel()
        {
            try
            {
                NotificationManager notificationManager = GetSystemService(NotificationService) as NotificationManager;

                //Create Channel for Video Calling
                NotificationChannel videoCallChannel = new NotificationChannel(PushNotificationService.VideoCallChannel, "Video Calls", NotificationImportance.Max)
                {
                    Description = "DraneVel Video Calling notifications"
                };

                //Sound
                var ringtoneSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
                // The ringtone is played with alarm usage and sonification content type rather
                // than the attributes Android would choose by default.
                AudioAttributes soundAttributes = new AudioAttributes.Builder().SetUsage(AudioUsageKind.Alarm).SetContentType(AudioContentType.Sonification).Build();

                videoCallChannel.SetSound(ringtoneSoundUri, soundAttributes);

                //Vibration & Lights
                videoCallChannel.EnableVibration(true);
                videoCallChannel.EnableLights(true);
                // The Forms colour is converted to an Android colour because the channel takes a
                // native value.
                videoCallChannel.LightColor = Color.FromHex("#0A6968").ToAndroid();
                videoCallChannel.LockscreenVisibility = NotificationVisibility.Public;

                notificationManager.CreateNotificationChannel(videoCallChannel);
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Retries once after RGInitialisationException. The retry sits outside any try here, so a
        /// second failure goes to the caller; in OnCreate that is the surrounding catch.
        /// </summary>
        public void InitPopupPlugin()
        {
            try
            {
                Rg.Plugins.Popup.Popup.Init(this);
            }
            catch (Rg.Plugins.Popup.Exceptions.RGInitialisationException)
            {
                Rg.Plugins.Popup.Popup.Init(this);
            }
            catch (Exception ex)
            {
                RaygunClient.Current.SendInBackground(ex);
            }
        }
    }
}
