/*
 * Defines the string keys used to look up stored values, plus a second class of fixed video
 * addresses. Each key is a literal, and for most keys the string equals the constant's name; the
 * exceptions are noted below. As const fields, the values are copied into every caller at compile
 * time, so another assembly sees a changed value only after it is rebuilt.
 */
namespace JaltaRix.Data
{
    /// <summary>
    /// Key strings must stay distinct, since two constants with the same value would address one
    /// stored entry; every value here differs. Changing a value leaves anything saved under the old
    /// string unread.
    /// </summary>
    public static class PreferenceKeys
    {
        // Keys for development endpoints
        public const string Environment = "Environment";
        /// <summary>
        /// From Environment down to BloomreachApiKey, each key string is identical to its constant
        /// name.
        /// </summary>
        public const string ApiBaseUrl = "ApiBaseUrl";
        public const string SignalRHubBaseUrl = "SignalRHubBaseUrl";
        public const string NotificationHubConnectionString = "NotificationHubConnectionString";
        public const string NotificationHubName = "NotificationHubName";
	    public const string VoipNotificationHubConnectionString = "VoipNotificationHubConnectionString";
	    public const string VoipNotificationHubName = "VoipNotificationHubName";
	    public const string BlobEndpoint = "BlobEndpoint";
        public const string RaygunApiKey = "RaygunApiKey";
        public const string AppleRCKey = "AppleRCKey";
        public const string GoogleRCKey = "GoogleRCKey";
        public const string FMAppID = "FMAppID";
        public const string FMGatewayUrl = "FMGatewayUrl";
        public const string AdjustEnvironment = "AdjustEnvironment";
        public const string WebsiteAccountSettingsUrl = "WebsiteAccountSettingsUrl";
        public const string WebsiteAccountSettingsPaymentMethodUrl = "WebsiteAccountSettingsPaymentMethodUrl";
        public const string BloomreachToken = "BloomreachToken";
        public const string BloomreachApiKey = "BloomreachApiKey";

        // Keys for app attributes
        public const string Guid = "Guid";
        /// <summary>
        /// Inside this class, the simple name Guid means the constant just above rather than the
        /// System.Guid type, so code added here that needs the type must write System.Guid in full.
        /// </summary>
        public const string Version = "Version";

        // Key for app environment
        public const string Build = "Build";

        // Key for app settings
        public const string ToastNotificationsEnabled = "ToastNotificationsEnabled";

        // Key for app onboarding & application review
        public const string HasViewedVaultIntro = "HasViewedVaultIntro";
        public const string TempVaultUpload = "TempVaultUpload";
        public const string TempLocalFileDictionary = "TempLocalFileDictionary";
        public const string TimesOpened = "TimesOpened";
        /// <summary>
        /// This key is stored as TimesOpenedReviewRequested, not under its constant name.
        /// FirstLaunchReview and MessagesSentReview below also add the suffix Requested, so search
        /// by the string when tracing stored data.
        /// </summary>
        public const string TimesOpenedReview = "TimesOpenedReviewRequested";
        public const string RefreshMessagesOnResume = "RefreshMessagesOnResume";
        public const string FirstLaunchReview = "FirstLaunchReviewRequested";
        public const string MessagesSent = "MessagesSent";
        public const string MessagesSentReview = "MessagesSentReviewRequested";

        // Keys for user info
        public const string UserId = "TPUserID";
        /// <summary>
        /// Username, AuthToken, RefreshToken and VaultAccountId, like UserId above, are stored
        /// under strings with a TP prefix that their constant names lack. Code that uses the
        /// constants is unaffected, but saved values are found only under these exact strings.
        /// </summary>
        public const string Username = "TPUsername";
        public const string AuthToken = "TPAuthToken";
        public const string RefreshToken = "TPRefreshToken";
        public const string MfaCookie = "MfaCookie";
        public const string LoggedIn = "LoggedIn";
        public const string AccountType = "AccountType";
        public const string OnboardingComplete = "OnboardingComplete";
        public const string VaultAccountId = "TPVaultAccountID";
        public const string NewConversationDraft = "NewConversationDraft";
        public const string ConversationBadgeCount = "ConversationBadgeCount";
        public const string CalendarBadgeCount = "CalendarBadgeCount";
        public const string PaymentsBadgeCount = "PaymentsBadgeCount";
        public const string CalendarViewShouldReset = "CalendarViewShouldReset";

        // Keys for push notifications
        public const string FirebaseToken = "FirebaseToken";
        public const string HubRegistrationID = "HubRegistrationID";

        // Keys for calendar feature
        public const string HasReceivedNewCalendarEvents = "HasReceivedNewCalendarEvents";

        // Keys for tracking 
        public const string FirstLaunch = "FirstLaunch";
        public const string FirstLaunchTicks = "FirstLaunchTicks";

        // Key for migrating customer to Braintree
        public const string StripeMigrateAlertSkipped = "StripeMigrateAlertSkipped";

        // Key for migrating customer to Braintree
        public const string CustomerPurchaseEnvironment = "CustomerPurchaseEnvironment";

        // Keys for biometric settings
        public const string BiometricsEnabled = "BiometricsEnabled";
        public const string BiometricsInitialPromptDone = "BiometricsInitialPromptDone";
        public const string BiometricsTokenSet = "BiometricsTokenSet";
        public const string BiometricsPermissionsPromptDone = "BiometricsPermissionsPromptDone";

        // Keys for welcome screens
        public const string HasViewedMessagesWelcome = "HasViewedMessagesWelcome";
        public const string HasViewedAttachmentsWelcome = "HasViewedAttachmentsWelcome";
        public const string HasViewedCallingWelcome = "HasViewedCallingWelcome";
        public const string HasViewedCalendarWelcome = "HasViewedCalendarWelcome";
        public const string HasViewedPaymentsWelcome = "HasViewedPaymentsWelcome";
        public const string HasViewedVaultWelcome = "HasViewedVaultWelcome";
        public const string HasViewedJournalWelcome = "HasViewedJournalWelcome";
        public const string HasViewedInfoLibraryWelcome = "HasViewedInfoLibraryWelcome";
        public const string HasViewedRecordsWelcome = "HasViewedRecordsWelcome";

        // New branding 04/2024
        public const string UseNewBranding = "UseNewBranding";
        public const string IsBetaToggleAvailable = "IsBetaToggleAvailable";

        // Express pay approach
        public const string ExpressPayFirstView = "ExpressPayFirstView";

        // Calling
        public const string HasCompletedCallingSetup = "HasCompletedCallingSetup";
    }

    /// <summary>
    /// These addresses are also compile-time constants, so callers must be rebuilt to see a change.
    /// The six how-to entries end in 264 and point to files whose names begin with h264; the nine
    /// welcome entries share one folder and are named by feature.
    /// </summary>
    public static class VideoUrls
    {
        public const string CalendarHowTo264 = "https://videostore.example/app-video/h264-calendar.mp4";
        public const string CallingIntro264 = "https://videostore.example/app-video/h264-calling-intro.mp4";
        public const string CallingPhoneHowTo264 = "https://videostore.example/app-video/h264-calling-phone.mp4";
        public const string CallingVideoHowTo264 = "https://videostore.example/app-video/h264-calling-video.mp4";
        public const string InfoLibraryHowTo264 = "https://videostore.example/app-video/h264-infolibrary.mp4";
        public const string PaymentsHowTo264 = "https://videostore.example/app-video/h264-payments.mp4";

        /// <summary>
        /// These nine welcome videos match, by feature name, the nine HasViewed...Welcome keys in
        /// PreferenceKeys; AttachmentLibrary here corresponds to HasViewedAttachmentsWelcome there.
        /// </summary>
        public const string AttachmentLibraryWelcomeVideo = "https://media.example/app-video/2023/AttachmentLibrary.mp4";
        public const string CalendarWelcomeVideo = "https://media.example/app-video/2023/Calendar.mp4";
        public const string CallingWelcomeVideo = "https://media.example/app-video/2023/Calling.mp4";
        public const string InfoLibraryWelcomeVideo = "https://media.example/app-video/2023/InfoLibrary.mp4";
        public const string JournalWelcomeVideo = "https://media.example/app-video/2023/Journal.mp4";
        public const string MessagesWelcomeVideo = "https://media.example/app-video/2023/Messages.mp4";
        public const string PaymentsWelcomeVideo = "https://media.example/app-video/2023/Payments.mp4";
        public const string RecordsWelcomeVideo = "https://media.example/app-video/2023/Records.mp4";
        public const string VaultWelcomeVideo = "https://media.example/app-video/2023/Vault.mp4";
    }
}
