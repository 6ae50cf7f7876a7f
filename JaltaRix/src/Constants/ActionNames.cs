/*
 * Holds fixed action-name strings, grouped into nested classes by feature area, plus one group of
 * biometric prompt sentences. Each field is a C# const, so its value is copied into any compiled
 * code that reads it, and a change takes effect there only after that code is rebuilt. The nested
 * classes only scope the names. The same field name, such as Trash, Search or GetSasUrl, can
 * appear in several groups, and callers choose one by writing the group first. Nothing here holds
 * state or runs logic.
 */
namespace JaltaRix.Constants
{
    /// <summary>
    /// The outer class has no members of its own, only nested groups, so every value is reached as
    /// ActionNames.Group.Field. Being const, each value can also serve where C# requires a
    /// compile-time constant, such as an attribute argument or a switch case label.
    /// </summary>
    public class ActionNames
    {
        public class AppVersion
        {
            public const string GetIsVersionValid = "GetIsVersionValid";
        }
        /// <summary>
        /// Unlike the other groups, these values are full sentences of prompt text rather than
        /// short identifiers. Editing one changes wording, not a name that other strings are
        /// matched against.
        /// </summary>
        public class BiometricPrompts
        {
            /// <summary>
            /// The two failure messages differ in where they send the user. This one points to a
            /// permission inside the app, and the next points to device settings, where biometrics
            /// must first be registered.
            /// </summary>
            public const string GoToSettingsPrompt = "DraneVel does not have permission to use biometrics. Go to DraneVel > Permission to grant access.";
            public const string SetUpYourBiometricsPrompt = "Biometrics is not currently set up on your device. Please go to Settings and register your biometrics.";

            /// <summary>
            /// The initial prompt and its title are separate constants, so either can be reworded
            /// alone. The prompt text states that setup can be done later.
            /// </summary>
            public const string BiometricInitialPrompt = "Use Biometrics with DraneVel to sign in. You can always set it up later.";
            public const string BiometricInitialPromptTitle = "Allow DraneVel to use Biometrics?";
            public const string BiometricPromptTitle = "DraneVel Authentication";

            /// <summary>
            /// An Android-specific title and body sit beside the general initial prompt pair.
            /// Nothing in this class chooses between them; a caller picks a pair by name.
            /// </summary>
            public const string AndroidInitialPromptTitle = "Allow DraneVel to access Biometrics?";
            public const string AndroidInitialPromptContent = "Only programs that you've allowed to access Biometrics can use it.";

        }

        /// <summary>
        /// Reads come in several scopes: range, navigation range, day, single event, unseen and
        /// deleted. EditSeries and EditOccurrence are distinct names, so whole-series versus
        /// single-occurrence editing is chosen by which constant a caller uses.
        /// </summary>
        public class Calendar
        {
            public const string GetEventsForRange = "GetEventsForRange";
            public const string GetNavigationEventsForRange = "GetNavigationEventsForRange";
            public const string GetUnseenEvents = "GetUnseenEvents";
            public const string GetHasNewDeletedEvents = "GetHasNewDeletedEvents";
            public const string GetDeletedEvents = "GetDeletedEvents";
            public const string GetEventsForDay = "GetEventsForDay";
            public const string GetEvent = "GetEvent";
            public const string CreateEvent = "CreateEvent";
            public const string EditEvent = "EditEvent";
            public const string EditSeries = "EditSeries";
            public const string EditOccurrence = "EditOccurence";
            public const string DeleteEvent = "DeleteEvent";
            public const string SetEventColor = "SetEventColor";
            public const string CancelOccurrence = "CancelOccurence";
        }

        /// <summary>
        /// Setup state has three names: complete, query and skip. GetAllowsVideoCalls and
        /// SetAllowsVideoCalls form a read/write pair, and GetUnseenVoicemails here is a different
        /// name from VideoCalling.GetUnseenVoicemailCount.
        /// </summary>
        public class Calling
        {
            public const string CompleteCallingSetup = "CompleteCallingSetup";
            public const string GetHasCompleteCallingSetup = "GetHasCompleteCallingSetup";
            public const string SkipCallingSetup = "SkipCallingSetup";
            public const string GetCoparentCallingSettings = "GetCoparentCallingSettings";
            public const string GetCalls = "GetCalls";
            public const string GetVoicemails = "GetVoicemails";
            public const string GetUnseenVoicemails = "GetUnseenVoicemails";
            public const string SendCoparentReminder = "SendCoparentReminder";
            public const string GetAllowsVideoCalls = "GetAllowsVideoCalls";
            public const string SetAllowsVideoCalls = "SetAllowsVideoCalls";
        }

        /// <summary>
        /// Tabs and cards each get get, create, edit and delete names. ViewCard and
        /// GetUnviewedCardsCount have no tab counterpart.
        /// </summary>
        public class InfoLibrary
        {
            public const string GetTabs = "GetTabs";
            public const string GetTab = "GetTab";
            public const string GetAllCards = "GetAllCards";
            public const string GetCard = "GetCard";
            public const string GetUnviewedCardsCount = "GetUnviewedCardsCount";
            public const string CreateTab = "CreateTab";
            public const string CreateCard = "CreateCard";
            public const string EditTab = "EditTab";
            public const string EditCard = "EditCard";
            public const string DeleteTab = "DeleteTab";
            public const string DeleteCard = "DeleteCard";
            public const string ViewCard = "ViewCard";
        }

        /// <summary>
        /// This is the largest group. The link-token name comes in four separate variants (plain,
        /// express pay, micro-deposit verification and update mode), so a caller must pick the one
        /// that matches its flow. CreateTransfer and CreateTransferToWallet, and GetTransfers and
        /// GetWalletTransfers, are likewise distinct pairs.
        /// </summary>
        public class MoneyTransfer
        {
            public const string CreateAndVerifyCustomerForApproval = "CreateAndVerifyCustomerForApproval";
            public const string RetryCustomer = "RetryCustomer";
            public const string GetCustomer = "GetCustomer";
            public const string GetFundingSources = "GetFundingSources";
            public const string GetFundingSourceDependencies = "GetFundingSourceDependencies";
            public const string RemoveFundingSource = "RemoveFundingSource";
            public const string UpdateDefaultDestinationFundingSource = "UpdateDefaultDestinationFundingSource";
            public const string VerifyMicroDeposit = "VerifyMicroDeposit";
            public const string GetLinkToken = "GetLinkToken";
            public const string GetLinkTokenForExpressPay = "GetLinkTokenForExpressPay";
            public const string GetLinkTokenForVerifyMicrodeposits = "GetLinkTokenForVerifyMicrodeposits";
            public const string GetLinkTokenForUpdateMode = "GetLinkTokenForUpdateMode";
            public const string GetIavToken = "GetIavToken";
            public const string CreateTransfer = "CreateTransfer";
            public const string CreateTransferToWallet = "CreateTransferToWallet";
            public const string GetScheduledPayments = "GetScheduledPayments";
            public const string UpdateScheduledPaymentStatus = "UpdateScheduledPaymentStatus";
            public const string CreateScheduledPayment = "CreateScheduledPayment";
            public const string CreateTransferRequest = "CreateTransferRequest";
            public const string UpdateTransferRequest = "UpdateTransferRequest";
            public const string GetTransfers = "GetTransfers";
            public const string GetWalletTransfers = "GetWalletTransfers";
            public const string GetTransferRequests = "GetTransferRequests";
            public const string GetPaymentTotal = "GetPaymentTotal";
            public const string UpdateTransferRequestViewed = "UpdateTransferRequestViewed";
            public const string UploadDocument = "UploadDocument";
            public const string GetLatestCustomerDocument = "GetLatestCustomerDocument";
            public const string GetCoparentAccountState = "GetCoparentAccountState";
            public const string GetCoparentNotifyLastSent = "GetCoparentNotifyLastSent";
            public const string GetRequestReminderLastSent = "GetRequestReminderLastSent";
            public const string NotifyCoparentNotVerified = "NotifyCoparentNotVerified";
            public const string NotifyCoparentRequest = "NotifyCoparentRequest";
            public const string GetNewTransferCount = "GetNewTransferCount";
            public const string GetBalance = "GetBalance";
            public const string GetTransferFees = "GetTransferFees";
            public const string UpdateExpressIntroLastViewed = "UpdateExpressIntroLastViewed";
            public const string ResetFundingSourceLogin = "ResetFundingSourceLogin";
        }

        /// <summary>
        /// SMS MFA has three names: enable, confirm enable and disable. ChangePassword here has the
        /// same value as ControllerNames.ChangePassword, but the two are independent constants in
        /// different classes, so changing one does not change the other.
        /// </summary>
        public class MyAccount
        {
            public const string EnableMfaSms = "EnableMfaSms";
            public const string ConfirmEnableMfaSms = "ConfirmEnableMfaSms";
            public const string DisableMfaSms = "DisableMfaSms";
            public const string RemoveMobilePhoneInfo = "RemoveMobilePhoneInfo";
            public const string ChangePassword = "ChangePassword";
            public const string GetAccountInfo = "GetAccountInfo";
            public const string GetAccountStatus = "GetAccountStatus";
            public const string GetTierSubscription = "GetTierSubscription";
            public const string GetAppleHasDoubleSubscription = "GetAppleHasDoubleSubscription";
            public const string UpdateSendNewMessageEmails = "UpdateSendNewMessageEmails";
            public const string SetRealName = "SetRealName";
            public const string GetCoparentName = "GetCoparentName";
            public const string GetUserMobilePhoneInfo = "GetUserMobilePhoneInfo";
            public const string GetCompleteCallingBalance = "GetCompleteCallingBalance";
            public const string SendVerificationCode = "SendVerificationCode";
            public const string ConfirmVerificationCode = "ConfirmVerificationCode";
            public const string UpdateAllowCallsFromOtherUser = "UpdateAllowCallsFromOtherUser";
            public const string GetConsentsUrl = "GetConsentsUrl";
            public const string ToggleBeta = "ToggleBeta";
            public const string GetBetaToggleAvailability = "GetBetaToggleAvailability";

        }

        public class Purchases
        {
            public const string InsertPurchase = "InsertPurchase";
        }

        /// <summary>
        /// Sign-up names split into pending sign-up verification (create, verify, resend) and a
        /// group of match-code and match-information names. DeleteUnmatchedAccount and
        /// GetUnmatchedAccountInfo apply to the unmatched state.
        /// </summary>
        public class SignUp
        {
            public const string CreateAccount = "CreateAccount";
            public const string CreatePendingSignup = "CreatePendingSignup";
            public const string VerifyPendingSignUp = "VerifyPendingSignUp";
            public const string ResendVerifyCode = "ResendVerifyCode";
            public const string ValidateMatchCode = "ValidateMatchCode";
            public const string ValidateEmailMatch = "ValidateEmailMatch";
            public const string GetUnmatchedAccountInfo = "GetUnmatchedAccountInfo";
            public const string GetIsAccountMatched = "GetIsAccountMatched";
            public const string UpdateMatchInformation = "UpdateMatchInformation";
            public const string UpdateCoparentInformation = "UpdateCoparentInformation";
            public const string UpdateChildInformation = "UpdateChildInformation";
            public const string SendMatchCode = "SendMatchCode";
            public const string DeleteUnmatchedAccount = "DeleteUnmatchedAccount";
        }

        public class Subscription
        {
            public const string GetUserSubscription = "GetUserSubscription";
        }

        /// <summary>
        /// The biometric names (RefreshUsingBiometric, IssueBiometric and BiometricLogin) are
        /// separate strings from the plain Refresh and LegacyLogin, so each login or refresh path
        /// is identified by its own name.
        /// </summary>
        public class Token
        {
            public const string LegacyLogin = "LegacyLogin";
            public const string GetTempWebToken = "GetTempWebToken";
            public const string Refresh = "Refresh";
            public const string Revoke = "Revoke";
            public const string RefreshUsingBiometric = "RefreshUsingBiometric";
            public const string IssueBiometric = "IssueBiometric";
            public const string BiometricLogin = "BiometricLogin";
        }

        /// <summary>
        /// Calls and voicemails each get matching recording and transcript names. GetRecordingUrl
        /// carries neither prefix, and CallLog.GetRecordingSasUrl is a separate name in another
        /// group.
        /// </summary>
        public class VideoCalling
        {
            public const string LogAction = "LogAction";
            public const string GetVideoCallStatus = "GetVideoCallStatus";
            public const string GetUnseenVoicemailCount = "GetUnseenVoicemailCount";
            public const string GetVideoCall = "GetVideoCall";
            public const string GetActiveVideoCall = "GetActiveVideoCall";
            public const string GetVideoVoicemail = "GetVideoVoicemail";
            public const string UpdateVideoCallStatus = "UpdateVideoCallStatus";
            public const string UpdateVoicemailStatus = "UpdateVoicemailStatus";
            public const string GetVideoCallRecording = "GetVideoCallRecording";
            public const string GetVideoVoicemailRecording = "GetVideoVoicemailRecording";
            public const string GetVideoCallTranscript = "GetVideoCallTranscript";
            public const string GetVideoVoicemailTranscript = "GetVideoVoicemailTranscript";
            public const string GetRecordingUrl = "GetRecordingUrl";
        }

        public class Support
        {
            public const string CreateTicket = "CreateTicket";
        }

        public class TermsOfService
        {
            public const string AcceptTermsOfService = "AcceptTermsOfService";
            public const string HasUserAcceptedLatest = "HasUserAcceptedLatest";
            public const string GetLatestToS = "GetLatestToS";
        }

        /// <summary>
        /// AttachmentsLib and Attachment are separate groups with different names. The matching
        /// ControllerNames value for AttachmentsLib starts with a lowercase letter.
        /// </summary>
        public class AttachmentsLib
        {
            public const string GetCaseAttachments = "GetCaseAttachments";
        }

        public class Attachment
        {
            /// <summary>
            /// JournalAttachment.GetSasUrl holds the identical string. In code only the enclosing
            /// class tells the two apart, because the values are equal.
            /// </summary>
            public const string GetSasUrl = "GetSasUrl";
            public const string GetAllowedAttachmentExtensions = "GetAllowedAttachmentExtensions";
            public const string LogAttachmentDownloadSuccessful = "LogAttachmentDownloadSuccessful";

        }

        public class CalendarEvent
        {
            public const string GetNewEventsCount = "GetNewEventsCount";
        }

        public class BuyMinutes
        {
            public const string GetCallAddonMinutesPlans = "GetCallAddonMinutesPlans";
        }

        /// <summary>
        /// CallLog.Search here is "Search", while VaultItem.Search is "search". String equality in
        /// C# is case-sensitive by default, so the two values are not equal.
        /// </summary>
        public class CallLog
        {
            public const string GetCallLogs = "GetCallLogs";
            public const string GetCallLog = "GetCallLog";
            public const string GetCallLogRecordingInfo = "GetCallLogRecordingInfo";
            public const string GetRecordingSasUrl = "GetRecordingSasUrl";
            public const string GetTranscript = "GetTranscript";
            public const string GetTranscriptSegments = "GetTranscriptSegments";
            public const string GetTranscriptJobStatus = "GetTranscriptJobStatus";
            public const string Search = "Search";
        }

        /// <summary>
        /// Thread listing comes in paged, search-term and new-count forms. Starting a thread
        /// (PostThread) and replying (Reply.PostReply) live in different groups.
        /// </summary>
        public class Threads
        {
            public const string PostThread = "PostThread";
            public const string GetThreadsPaged = "GetThreadsPaged";
            public const string GetThreadsWithSearchTerm = "GetThreadsWithSearchTerm";
            public const string GetNewThreadsCount = "GetNewThreadsCount";
            public const string GetThreadSubjectAsync = "GetThreadSubjectAsync";
        }

        public class Messaging
        {
            public const string GetConversationsPaged = "GetConversationsPaged";
            public const string SearchConversationsPaged = "SearchConversationsPaged";
        }

        public class ThreadItems
        {
            public const string GetThreadItemsPaged = "GetThreadItemsPaged";
            public const string GetLatestThreadItems = "GetLatestThreadItems";
        }

        /// <summary>
        /// From here the Vault groups use all-lowercase or camelCase values, unlike the PascalCase
        /// values above. The case of each value is part of the string, so it is kept exactly as
        /// written.
        /// </summary>
        public class Vault
        {
            public const string UploadToken = "uploadtoken";
        }

        /// <summary>
        /// VaultFile and VaultFolder both define Trash, Restore and Delete with identical values.
        /// Only the enclosing group tells a file action from a folder action.
        /// </summary>
        public class VaultFile
        {
            public const string GetFileItems = "getFileItems";
            public const string Trash = "trash";
            public const string Restore = "restore";
            public const string Delete = "delete";
        }

        /// <summary>
        /// Several names here (Star, Rename, Description, Move, Search) are bare words without a
        /// Get or Set prefix, so their meaning depends on the group they are read through.
        /// </summary>
        public class VaultItem
        {
            public const string GetStarredItems = "getStarredItems";
            public const string GetTrashedItems = "getTrashedItems";
            public const string GetPreviewInfo = "getPreviewInfo";
            public const string Search = "search";
            public const string Star = "star";
            public const string Rename = "rename";
            public const string Description = "description";
            public const string Move = "move";
            public const string CheckRestoreLocation = "checkRestoreLocation";
            public const string DeleteAll = "deleteAll";
        }

        /// <summary>
        /// GetLink's value is all lowercase ("getlink"), while SendShareEmail's is camelCase. Each
        /// value is kept as written.
        /// </summary>
        public class VaultShare
        {
            public const string GetLink = "getlink";
            public const string SendShareEmail = "sendShareEmail";
        }
        public class VaultDownload
        {
            public const string GetDownloadUrl = "getDownloadUrl";
        }

        public class VaultFolder
        {
            public const string GetSubfolders = "getSubfolders";
            public const string Trash = "trash";
            public const string Restore = "restore";
            public const string Delete = "delete";
        }

        public class VaultAccount
        {
            public const string GetQuotaInfo = "getQuotaInfo";
        }

        /// <summary>
        /// Update is a bare name with no subject. It is only distinguishable when read through
        /// JournalEntry.
        /// </summary>
        public class JournalEntry
        {
            public const string GetJournalEntries = "GetJournalEntries";
            public const string Update = "Update";
        }

        public class JournalReport
        {
            public const string GetJournalCount = "GetJournalCount";
        }

        public class JournalAttachment 
        {
            public const string GetSasUrl = "GetSasUrl";
            public const string GetAttachmentDelete = "GetAttachmentDelete";
            public const string GetAttachmentsForEntry = "GetAttachmentsForEntry";
        }

        /// <summary>
        /// This calling group's four names cover creating, joining, completing and updating. They
        /// are separate from both Calling and VideoCalling.
        /// </summary>
        public class LorlaRioCalling
        {
            public const string CreateRoom = "CreateRoom";
            public const string JoinRoom = "JoinRoom";
            public const string CompleteRoom = "CompleteRoom";
            public const string UpdateCall = "UpdateCall";
        }

        /// <summary>
        /// Two names split event tracking into a default form and an anonymous form.
        /// </summary>
        public class EventTracking
        {
            public const string TrackEvent = "TrackEvent";
            public const string TrackAnonymousEvent = "TrackAnonymousEvent";
        }
        public class Reply
        {
            public const string PostReply = "PostReply";
        }
    }
}
