/*
 * Event names for app-action events, sent as the name property. Most are lowercase snake_case. The
 * two beta toggles carry longer navigation-style values, and several names drop the prefix that
 * their member name suggests.
 */
namespace ALRITRA.Core.Models.EventTracking.AppAction
{
    public static class AppActionEventNames
    {
        /// <summary>
        /// These two are const, so their values are compiled into every caller and can be used in
        /// switch cases. Changing them means rebuilding the callers. The rest are static fields
        /// that are read at run time.
        /// </summary>
        public const string AccountablePaymentsBankAdded = "bank_added";
        public const string AccountablePaymentsSuccessfulTransfer = "successful_transfer";
        public static string CtaUpgrade = "cta_upgrade";
        public static string MessagesApiAttachmentUploaded = "attachment_uploaded";
        public static string SettingsApiEmailVerified = "email_verified";
        public static string SettingsApiPhoneVerified = "phone_verified";
        public static string PhoneCallingEnabled = "phone_calling_enabled";
        public static string PhoneCallingDisabled = "phone_calling_disabled";
        public static string VideoCallingEnabled = "video_calling_enabled";
        public static string VideoCallingDisabled = "video_calling_disabled";
        public static string BiometricsEnabled = "biometrics_enabled";
        public static string BiometricsDisabled = "biometrics_disabled";
        public static string FeedbackButton = "feedback_button";
        /// <summary>
        /// The values differ from the member names: on gives the "..._enabled" string and off gives
        /// the "..._disabled" string.
        /// </summary>
        public static string BetaToggleOn = "navigation_api_brandconsistency_enabled";
        public static string BetaToggleOff = "navigation_api_brandconsistency_disabled";
        public static string Navigation = "navigation";
        public static string CreatedEntry = "created_entry";
        public static string CreatedCard = "created_card";
        public static string CreatedTab = "created_tab";
        public static string CreatedConversation = "created_conversation";
        public static string VideoCompleted = "video_completed";
        public static string ItemUploaded = "item_uploaded";
        public static string PdfPurchaseCompleted = "pdf_purchase_completed";
        public static string PrintedPurchaseCompleted = "printed_purchase_completed";
    }
}
