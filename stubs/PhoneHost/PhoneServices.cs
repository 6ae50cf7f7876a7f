// Stands in for the services the Android head (JaltaRix.Droid) registers with Xamarin.Forms' DependencyService
// on a phone, since Android, its SDKs (Raygun, Adjust, Firebase push, RevenueCat/Play billing, WebRTC) and
// notifications, the download manager, the gallery and the store app can't be had here: plain stand-ins for what the
// app's jobs reach.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Models.Vault.Helpers;
using JaltaRix.Services.Api;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Interfaces;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.VideoCalling;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>As the head's ConnectivityAndroid: internet (also constrained) counts as connected.</summary>
    public class PhoneConnectivity : IConnectivity
    {
        public bool HasInternetAccess()
        {
            var access = Xamarin.Essentials.Connectivity.NetworkAccess;
            return access == Xamarin.Essentials.NetworkAccess.Internet || access == Xamarin.Essentials.NetworkAccess.ConstrainedInternet;
        }
    }

    /// <summary>The crash reporter (Raygun): reports go to the host's error output instead of Raygun's servers.</summary>
    public class PhoneCrashReports : IRaygunService
    {
        private string _user;

        /// <summary>Whether reports carry the whole exception with its stack (--trace); else its type and message.</summary>
        public static bool Full { get; set; }

        public void SendInBackground(Exception ex) =>
            Console.Error.WriteLine("[crash report" + (_user == null ? "" : " user " + _user) + "] " + (Full ? ex.ToString() : ex.GetType().Name + ": " + ex.Message));

        public void SendNativeException(Exception ex)
        {
            ex.Data.Add("NativeException", true);
            SendInBackground(ex);
        }

        public void SetRaygunUser(string userID) => _user = userID;
    }

    /// <summary>Video calls need the phone's camera and WebRTC engine, which this host has not.</summary>
    public class PhoneVideoCalls : INativeVideoCallManager
    {
        public IVideoCall CreateNativeVideoCall(VideoCallParameters callGuid) =>
            throw new NotSupportedException("This phone host has no camera or video call engine.");
    }

    /// <summary>The attribution SDK (Adjust): keeps the events tracked; nothing is sent.</summary>
    public class PhoneAdjust : IAdjustService
    {
        public static readonly List<string> TrackedEvents = new List<string>();

        public void TrackEvent(string eventToken)
        {
            lock (TrackedEvents) TrackedEvents.Add(eventToken);
        }

        public void TrackSubscriptionUpgrade(string subscriptionPlanId) => TrackEvent("upgrade:" + subscriptionPlanId);

        // App tracking authorization is iOS only, as on the Android head.
        public int GetAppTrackingAuthorizationStatus() => -1;

        public void RequestTrackingAuthorization()
        {
        }
    }

    /// <summary>Push notifications need Firebase and the notification hub; this phone gets none, so registering fails.</summary>
    public class PhonePush : IPushNotificationService
    {
        public Task<bool> Register_Async() => Task.FromResult(false);

        public Task<bool> ResetAndRegister_Async() => Task.FromResult(false);

        public bool Unregister() => true;

        public Task<bool> UnregisterAsync() => Task.FromResult(true);

        public bool RegisterVoip() => false;

        public bool UnregisterVoip() => true;

        public string GetRegistration() => string.Empty;
    }

    /// <summary>The store (RevenueCat over Google Play billing): the signed-in user is known to it, but it sells
    /// nothing here, so every purchase, upgrade and restore answers unpaid.</summary>
    public class PhoneStore : IRevenueCatService
    {
        private string _customerId;

        public void Configure(string customerId) => _customerId = customerId;

        public void Login(Action<bool, string> onLoginComplete)
        {
            if (AppSettings.UserID == 0)
            {
                onLoginComplete(false, string.Empty);
                return;
            }

            Configure(PurchaseHelper.GetPurchaseCustomerID());
            onLoginComplete(true, _customerId);
        }

        public void SetupSubscriptionPurchase(PurchaseInstance subscription, Action<bool> callback) => callback(false);

        public void SetupSubscriptionUpgrade(PurchaseInstance subscription, Action<bool> callback) => callback(false);

        public void DoSubscriptionPurchase(PurchaseInstance subscription, Action<string, bool, Exception> onPurchaseCompleteCallback) =>
            onPurchaseCompleteCallback(null, false, NoStore());

        public void DoSubscriptionUpgrade(PurchaseInstance subscription, Action<string, bool, Exception> onUpgradeCompleteCallback) =>
            onUpgradeCompleteCallback(null, false, NoStore());

        public void SetupProductPurchase(PurchaseInstance product, Action<bool> callback) => callback(false);

        public void DoProductPurchase(PurchaseInstance product, Action<string, bool, Exception> onPurchaseCompleteCallback) =>
            onPurchaseCompleteCallback(null, false, NoStore());

        public void ClearPurchaseClient() => _customerId = null;

        public void RestorePurchases(Action<bool, bool, Exception> onRestoreCompleteCallback) => onRestoreCompleteCallback(true, false, null);

        public void RestoreMinutes(Action<bool, bool, (string AdditionalMinutesPurchased, string AdditionalMinutesUsed), Exception> onRestoreCompleteCallback) =>
            onRestoreCompleteCallback(true, false, ("0", "0"), null);

        public Task LogMinutesRestoreAttempt(string originalAppUserId, string usefulCustomerInfoJson, bool successful) => Task.CompletedTask;

        public void GetCurrentPurchaserID(Action<bool, string> onGetPurchaserComplete) => onGetPurchaserComplete(_customerId != null, _customerId);

        public void GetCurrentPurchaserProductCount(Action<bool, int> onGetProductCountComplete) => onGetProductCountComplete(true, 0);

        public string GetCurrentRCUserID() => _customerId;

        private static Exception NoStore() => new NotSupportedException("The store sells nothing on this phone host.");
    }

    /// <summary>No notifications are shown on this host, so there are none to clear.</summary>
    public class PhoneNotifications : IClearNotificationService
    {
        public void ClearNotificationByID(int notificationID)
        {
        }
    }

    /// <summary>The phone's settings screens: the host says which one the app opened.</summary>
    public class PhoneSettings : IDeviceSettingsService
    {
        public void OpenTPSettings() => Out.Line("[phone] the app's settings screen opened");

        public void OpenNativeDeviceSettings() => Out.Line("[phone] the device's settings opened");
    }

    /// <summary>As the head's AudioAndroid, whose system sound call is empty: the sent-message sound plays nothing.</summary>
    public class PhoneAudio : IAudio
    {
        public void PlayMessageSentSound()
        {
        }
    }

    /// <summary>The head's BackgroundDownloadService over Android's download manager: one tracked download at a time
    /// (refused while one runs, until SetDownloadTaskComplete), the file fetched into the phone's Download folder (Download
    /// in the --data folder), then the download-complete broadcast the head turns into MessagingCenter's
    /// "DownloadComplete"; a completed attachment download is logged to the API with the IDs it was started with.</summary>
    public class PhoneDownloads : IBackgroundDownloadService
    {
        private static readonly HttpClient Http = new HttpClient();
        private bool _hasDownloadTask;
        private int? _attachmentItemID;
        private int? _attachmentThreadID;
        private bool? _isFromLibrary;

        /// <summary>The phone's public Download folder.</summary>
        public static string Folder => Path.Combine(Environment.GetEnvironmentVariable(Xamarin.Essentials.DeviceHost.DataFolderVariable) ?? Path.GetTempPath(), "Download");

        public void SetDownloadTaskComplete() => _hasDownloadTask = false;

        public async Task LogSuccessfulAttachmentRequestAsync(bool complete)
        {
            try
            {
                if (complete && _attachmentItemID.HasValue && _attachmentThreadID.HasValue)
                {
                    await Startup.ServiceProvider.GetService<MyAttachmentApiService>().LogSuccessfulAttachmentRequestAsync(new LogAttachmentDownloadSuccessfulRequest
                    {
                        AttachmentItemID = _attachmentItemID.Value,
                        AttachmentThreadID = _attachmentThreadID.Value,
                        IsFromLibrary = _isFromLibrary ?? false
                    });
                    (_attachmentItemID, _attachmentThreadID, _isFromLibrary) = (null, null, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task<bool> StartDownloadFileFromUrlAsync(string url, string fileName) =>
            await PermissionsManager.HasAndroidMediaPermissionsAsync() && StartDownloadFileFromUrl(url, fileName);

        public bool StartDownloadFileFromUrl(string url, string fileName) => StartDownloadAttachment(url, fileName, null, null, false);

        public async Task<bool> StartDownloadAttachmentAsync(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null) =>
            await PermissionsManager.HasAndroidMediaPermissionsAsync() && StartDownloadAttachment(url, fileName, attachmentItemID, attachmentThreadID, isFromLibrary);

        public bool StartDownloadAttachment(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null)
        {
            if (_hasDownloadTask) return false;
            (_attachmentItemID, _attachmentThreadID, _isFromLibrary) = (attachmentItemID, attachmentThreadID, isFromLibrary);
            var path = Path.Combine(Folder, fileName.Replace("#", ""));
            _ = Task.Run(async () =>
            {
                var success = false;
                try
                {
                    Directory.CreateDirectory(Folder);
                    await File.WriteAllBytesAsync(path, await Http.GetByteArrayAsync(url));
                    success = true;
                    Out.Line("[phone] downloaded " + path);
                }
                catch (Exception ex)
                {
                    Out.Line("[phone] download failed: " + url + ": " + ex.Message);
                }

                UiThread.Post(() => MessagingCenter.Send(Application.Current, "DownloadComplete", success));
            });
            return _hasDownloadTask = true;
        }
    }

    /// <summary>As the head's DownloadManagerAndroid: a file is handed to the phone's viewer (shown by the host);
    /// OpenUrl does nothing.</summary>
    public class PhoneAttachmentViewer : IAttachmentDownloader
    {
        public Task DownloadFileFromUrl(string url)
        {
            Out.Line("[phone] open " + url);
            return Task.CompletedTask;
        }

        public Task OpenUrl(string url) => Task.CompletedTask;
    }

    /// <summary>The phone's Downloads screen, which the host names.</summary>
    public class PhoneDownloadsScreen : INativeActivity
    {
        public void OpenDownloadsFolder() => Out.Line("[phone] the Downloads screen opened: " + PhoneDownloads.Folder);
    }

    /// <summary>The images and videos permission of Android 13, granted as the phone's other permissions are.</summary>
    public class PhoneMediaPermission : Xamarin.Essentials.Permissions.BasePlatformPermission, IReadImagesVideoPermission
    {
    }

    /// <summary>The store app's page of the app, which the phone opens for a review; the host shows it.</summary>
    public class PhoneReviews : IReviewRequestor
    {
        public void ShowReviewPopup() => Out.Line("[phone] open market://details?id=" + Xamarin.Essentials.AppInfo.PackageName);
    }

    /// <summary>The vault's upload from the gallery: the gallery opens over the app (here a prompt for the paths of
    /// files on this machine, several separated by ';') and its result comes back later, as MainActivity.OnActivityResult
    /// takes it: each file is queued as a vault upload into the folder last given, then the upload queue resumes.</summary>
    public class PhoneGallery : IVaultMultiMediaPickerService
    {
        public Task PickPhotosAsync(int? parentItemID) => Pick("Select Images", parentItemID);

        public Task PickVideosAsync(int? parentItemID) => Pick("Select Videos", parentItemID);

        private static Task Pick(string title, int? parentItemID)
        {
            if (parentItemID.HasValue) App.VaultUploadManager.AndroidUploadParentItemID = parentItemID;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var answer = await Application.Current.MainPage.DisplayPromptAsync(title, "Paths of the files on this machine (several: separated by ;)", "OK", "Cancel");
                    var paths = (answer ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Where(File.Exists).ToList();
                    if (paths.Count == 0) return;
                    foreach (var path in paths)
                    {
                        var guid = Guid.NewGuid().ToString();
                        TPTempVaultUploadHelper.AddTempLocalFile(new TPTempVaultUpload { Guid = guid, FileName = Path.GetFileName(path), ParentItemID = App.VaultUploadManager.AndroidUploadParentItemID?.ToString() });
                        File.Copy(path, TPLocalVaultFileHelper.GetOutputPath(guid), true);
                    }

                    await App.VaultUploadManager.ResumeQueue();
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
            return Task.CompletedTask;
        }

        /// <summary>Deletes the "tmp" folder beside the Personal folder, as the head does.</summary>
        public void Clean()
        {
            var tmpPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "..", "tmp");
            if (Directory.Exists(tmpPath)) Directory.Delete(tmpPath, true);
        }
    }
}
