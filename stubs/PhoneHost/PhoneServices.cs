// Stands in for the services the Android head (004_JaltaRixDroid) registers with Xamarin.Forms' DependencyService
// on a phone, since Android, its SDKs (Raygun, Adjust, Firebase push, RevenueCat/Play billing, WebRTC) and
// notifications can't be had here: plain stand-ins for what the start path and the login/messaging jobs reach.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Interfaces;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using ALRITRA.Core.Models.VideoCalling;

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
}
