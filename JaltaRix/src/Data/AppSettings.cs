#region USING_DIRECTIVES

using System;
using Xamarin.Essentials;

#endregion

namespace JaltaRix.Data
{
    public static class AppSettings
    {
        private const string VoipRegistrationIdKey = "VoipRegistrationId";
        private const string VoipRegisteredKey = "VoipRegistered";

        public static string EnvironmentName { get; set; }
        public static string ApiBaseUrl { get; set; }
        public static string SignalRHubBaseUrl { get; set; }
        public static string BlobEndpoint { get; set; }
        public static string NotificationHubConnectionString { get; set; }
        public static string NotificationHubName { get; set; }
        public static string VoipNotificationHubConnectionString { get; set; }
        public static string VoipNotificationHubName { get; set; }

        public static string RaygunApiKey { get; set; }
        public static string AppleRCKey { get; set; }
        public static string GoogleRCKey { get; set; }
        public static string FMAppID { get; set; }
        public static string FMGatewayUrl { get; set; }

        public static string AdjustEnvironment { get; set; }

        public static string WebsiteAccountSettingsUrl { get; set; }
        public static string WebsiteAccountSettingsPaymentMethodUrl { get; set; }

        public static string BloomreachToken { get; set; }
        public static string BloomreachApiKey { get; set; }

        public static string CustomerPurchaseEnvironment { get; set; }
        
        public static bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        public static readonly string PrivacyPolicyLinkApp = "https://website.example/privacypolicy-app";
        public static readonly string TermsOfServiceLinkApp = "https://website.example/termsofservice-app";
        public static readonly string ContactUsLinkApp = "https://website.example/contactus-app";
        public static readonly string SignupLinkApp = "https://website.example/signup-app";
        public static string TPWebsiteBaseUrl => "https://website.example";

        #region Video Urls

        public static string PaymentsHowToUrl => "https://media.example/app-video/h264-payments.mp4";
        public static string CalendarHowToUrl => "https://media.example/app-video/h264-calendar.mp4";
        public static string CallingIntroUrl => "https://media.example/app-video/h264-calling-intro.mp4";
        public static string PhoneCallingHowToUrl => "https://media.example/app-video/h264-calling-phone.mp4";
        public static string VideoCallingHowToUrl => "https://media.example/app-video/h264-calling-video.mp4";
        public static string InfoLibraryHowToUrl => "https://media.example/app-video/h264-infolibrary.mp4";
        #endregion

        public static string VoipRegistrationId
        {
            get { return Preferences.Get(VoipRegistrationIdKey, string.Empty); }
            set { Preferences.Set(VoipRegistrationIdKey, value); }
        }

        public static bool VoipRegistered
        {
            get { return Preferences.Get(VoipRegisteredKey, false); }
            set { Preferences.Set(VoipRegisteredKey, value); }
        }

        public static bool LoggedIn
        {
            get { return Preferences.Get("LoggedIn", false); }
            set { Preferences.Set("LoggedIn", value); }
        }

        public static bool BiometricsEnabled
        {
            get { return Preferences.Get("BiometricsEnabled", false); }
            set { Preferences.Set("BiometricsEnabled", value); }
        }

        public static bool BiometricsInitialPromptDone
        {
            get { return Preferences.Get("BiometricsInitialPromptDone", false); }
            set { Preferences.Set("BiometricsInitialPromptDone", value); }
        }

        public static bool BiometricsPermissionsPromptDone
        {
            get { return Preferences.Get("BiometricsPermissionsPromptDone", false); }
            set { Preferences.Set("BiometricsPermissionsPromptDone", value); }
        }

        public static bool HasLoggedIn { get { return Preferences.ContainsKey("LoggedIn"); } }

        public static bool ToastNotificationsEnabled
        {
            get { return Preferences.Get("ToastNotificationsEnabled", true); }
            set { Preferences.Set("ToastNotificationsEnabled", value); }
        }

        public static bool HasViewedConversationsIntro
        {
            get { return Preferences.Get("HasViewedConversationsIntro", false); }
            set { Preferences.Set("HasViewedConversationsIntro", value); }
        }

        public static bool HasViewedVaultIntro
        {
            get { return Preferences.Get("HasViewedVaultIntro", false); }
            set { Preferences.Set("HasViewedVaultIntro", value); }
        }

        public static bool TimesOpenedReviewRequested
        {
            get { return Preferences.Get("TimesOpenedReviewRequested", false); }
            set { Preferences.Set("TimesOpenedReviewRequested", value); }
        }

        public static bool FirstLaunchReviewRequested
        {
            get { return Preferences.Get("FirstLaunchReviewRequested", false); }
            set { Preferences.Set("FirstLaunchReviewRequested", value); }
        }

        public static bool MessagesSentReviewRequested
        {
            get { return Preferences.Get("MessagesSentReviewRequested", false); }
            set { Preferences.Set("MessagesSentReviewRequested", value); }
        }

        public static bool OnboardingComplete
        {
            get { return Preferences.Get("OnboardingComplete", false); }
            set { Preferences.Set("OnboardingComplete", value); }
        }

        public static bool CalendarViewShouldReset
        {
            get { return Preferences.Get("CalendarViewShouldReset", false); }
            set { Preferences.Set("CalendarViewShouldReset", value); }
        }

        public static bool HasReceivedNewCalendarEvents
        {
            get { return Preferences.Get("HasReceivedNewCalendarEvents", false); }
            set { Preferences.Set("HasReceivedNewCalendarEvents", value); }
        }

        public static bool HasViewedMessagesWelcome
        {
            get { return Preferences.Get("HasViewedMessagesWelcome", false); }
            set { Preferences.Set("HasViewedMessagesWelcome", value); }
        }

        public static bool HasViewedAttachmentsWelcome
        {
            get { return Preferences.Get("HasViewedAttachmentsWelcome", false); }
            set { Preferences.Set("HasViewedAttachmentsWelcome", value); }
        }

        public static bool HasViewedCallingWelcome
        {
            get { return Preferences.Get("HasViewedCallingWelcome", false); }
            set { Preferences.Set("HasViewedCallingWelcome", value); }
        }

        public static bool HasCompletedCallingSetup
        {
            get { return Preferences.Get("HasCompletedCallingSetup", false); }
            set { Preferences.Set("HasCompletedCallingSetup", value); }
        }

        public static bool HasViewedCalendarWelcome
        {
            get { return Preferences.Get("HasViewedCalendarWelcome", false); }
            set { Preferences.Set("HasViewedCalendarWelcome", value); }
        }

        public static bool HasViewedPaymentsWelcome
        {
            get { return Preferences.Get("HasViewedPaymentsWelcome", false); }
            set { Preferences.Set("HasViewedPaymentsWelcome", value); }
        }

        public static bool HasExpressPayFirstView
        {
            get { return Preferences.Get("ExpressPayFirstView", false); }
            set { Preferences.Set("ExpressPayFirstView", value); }
        }

        public static bool HasViewedVaultWelcome
        {
            get { return Preferences.Get("HasViewedVaultWelcome", false); }
            set { Preferences.Set("HasViewedVaultWelcome", value); }
        }

        public static bool HasViewedJournalWelcome
        {
            get { return Preferences.Get("HasViewedJournalWelcome", false); }
            set { Preferences.Set("HasViewedJournalWelcome", value); }
        }

        public static bool HasViewedInfoLibraryWelcome
        {
            get { return Preferences.Get("HasViewedInfoLibraryWelcome", false); }
            set { Preferences.Set("HasViewedInfoLibraryWelcome", value); }
        }

        public static bool HasViewedRecordsWelcome
        {
            get { return Preferences.Get("HasViewedRecordsWelcome", false); }
            set { Preferences.Set("HasViewedRecordsWelcome", value); }
        }

        public static bool UseNewBranding
        {
            get { return Preferences.Get("UseNewBranding", false); }
            set { Preferences.Set("UseNewBranding", value); }
        }

        public static bool IsBetaToggleAvailable
        {
            get { return Preferences.Get("IsBetaToggleAvailable", false); }
            set { Preferences.Set("IsBetaToggleAvailable", value); }
        }

        public static string Guid
        {
            get { return Preferences.Get("Guid", string.Empty); }
            set { Preferences.Set("Guid", value); }
        }

        public static bool HasGuid { get { return Preferences.ContainsKey("Guid"); } }

        public static string Version
        {
            get { return Preferences.Get("Version", string.Empty); }
            set { Preferences.Set("Version", value); }
        }

        public static bool HasVersion { get { return Preferences.ContainsKey("Version"); } }

        public static string Build
        {
            get { return Preferences.Get("Build", string.Empty); }
            set { Preferences.Set("Build", value); }
        }

        public static bool HasBuild { get { return Preferences.ContainsKey("Build"); } }

        public static string TempVaultUpload
        {
            get { return Preferences.Get("TempVaultUpload", string.Empty); }
            set { Preferences.Set("TempVaultUpload", value); }
        }

        public static string TempLocalFileDictionary
        {
            get { return Preferences.Get("TempLocalFileDictionary", string.Empty); }
            set { Preferences.Set("TempLocalFileDictionary", value); }
        }

        public static string AuthToken
        {
            get { return GetSecureValue("TPAuthToken"); }
            set { SetSecureValue("TPAuthToken", value); }
        }

        public static string RefreshToken
        {
            get { return GetSecureValue("TPRefreshToken"); }
            set { SetSecureValue("TPRefreshToken", value); }
        }

        // This is the MFA cookie.
        public static string MfaCookie
        {
            get { return GetSecureValue("MfaCookie"); }
            set { SetSecureValue("MfaCookie", value); }
        }

        private static string GetSecureValue(string key)
        {
            var value = SecureStorage.GetAsync(key).Result;
            if (value == null && Preferences.ContainsKey(key))
            {
                value = Preferences.Get(key, string.Empty);
                SecureStorage.SetAsync(key, value).Wait();
                Preferences.Remove(key);
            }
            return value ?? string.Empty;
        }

        private static void SetSecureValue(string key, string value)
        {
            if (value == null)
                SecureStorage.Remove(key);
            else
                SecureStorage.SetAsync(key, value).Wait();
            Preferences.Remove(key);
        }

        public static string Username
        {
            get { return Preferences.Get("TPUsername", string.Empty); }
            set { Preferences.Set("TPUsername", value); }
        }

        public static string NewConversationDraft
        {
            get { return Preferences.Get("NewConversationDraft", string.Empty); }
            set { Preferences.Set("NewConversationDraft", value); }
        }

        public static string PushToken
        {
            get { return Preferences.Get("FirebaseToken", string.Empty); }
            set { Preferences.Set("FirebaseToken", value); }
        }

        public static string HubRegistrationID
        {
            get { return Preferences.Get("HubRegistrationID", string.Empty); }
            set { Preferences.Set("HubRegistrationID", value); }
        }

        public static string BiometricToken
        {
            get { return SecureStorage.GetAsync("BiometricToken").Result; }
            set { SecureStorage.SetAsync("BiometricToken", value); }
        }

        public static string BiometricUserID
        {
            get { return SecureStorage.GetAsync("BiometricUserID").Result; }
            set { SecureStorage.SetAsync("BiometricUserID", value); }
        }

        public static string LastAuthorizedUserID
        {
            get { return SecureStorage.GetAsync("LastAuthorizedUserID").Result; }
            set { SecureStorage.SetAsync("LastAuthorizedUserID", value); }
        }

        public static int TimesOpened
        {
            get { return Preferences.Get("TimesOpened", 0); }
            set { Preferences.Set("TimesOpened", value); }
        }

        public static int MessagesSent
        {
            get { return Preferences.Get("MessagesSent", 0); }
            set { Preferences.Set("MessagesSent", value); }
        }
        
        public static int UserID
        {
            get { return Preferences.Get("TPUserID", 0); }
            set { Preferences.Set("TPUserID", value); }
        }

        public static int VaultAccountID
        {
            get { return Preferences.Get("TPVaultAccountID", 0); }
            set { Preferences.Set("TPVaultAccountID", value); }
        }

        public static int ConversationBadgeCount
        {
            get { return Preferences.Get("ConversationBadgeCount", 0); }
            set { Preferences.Set("ConversationBadgeCount", value); }
        }

        public static int CalendarBadgeCount
        {
            get { return Preferences.Get("CalendarBadgeCount", 0); }
            set { Preferences.Set("CalendarBadgeCount", value); }
        }

        public static int PaymentsBadgeCount
        {
            get { return Preferences.Get("PaymentsBadgeCount", 0); }
            set { Preferences.Set("PaymentsBadgeCount", value); }
        }

        public static int AccountType
        {
            get { return Preferences.Get("AccountType", 0); }
            set { Preferences.Set("AccountType", value); }
        }

        public static DateTime FirstLaunch
        {
            get { return new DateTime(FirstLaunchTicks); }
            set { FirstLaunchTicks = value.Ticks; }
        }

        public static long FirstLaunchTicks
        {
            get { return Preferences.Get("FirstLaunchTicks", DateTime.MinValue.Ticks); }
            set { Preferences.Set("FirstLaunchTicks", value); }
        }

        public static bool HasFirstLaunchDate { get { return Preferences.ContainsKey("FirstLaunchTicks"); } }

        public static DateTime StripeMigrateAlertSkipped
        {
            get { return Preferences.Get("StripeMigrateAlertSkipped", DateTime.MinValue); }
            set { Preferences.Set("StripeMigrateAlertSkipped", value); }
        }

        public static bool HasStripeMigrateAlertSkipped { get { return Preferences.ContainsKey("StripeMigrateAlertSkipped"); } }

        public static void ClearUserSpecificPreferences()
        {
            LoggedIn = false;
            UserID = 0;
            VaultAccountID = 0;
            ConversationBadgeCount = 0;
            CalendarBadgeCount = 0;
            NewConversationDraft = string.Empty;
            StripeMigrateAlertSkipped = DateTime.MinValue;
            HasExpressPayFirstView = false;
            HasCompletedCallingSetup = false;
            AccountType = 0;
        }

        public static readonly string AdjustAppToken = "ADJUST_APP_TOKEN";
    }
}
