/*
 * Holds fixed controller-name strings as one flat list of consts, with no nesting. Many share a
 * name and value with a group in ActionNames, such as Calendar or MyAccount. Others, such as
 * ForgotPassword, Session or CalendarReport, have no such group. The vault/ entries hold
 * slash-separated lowercase values. As consts, the values are copied into compiled callers, which
 * must be rebuilt to see a change.
 */
namespace JaltaRix.Constants
{
    public class ControllerNames
    {
        public const string AppVersion = "AppVersion";
        public const string Calendar = "Calendar";
        public const string Calling = "Calling";
        public const string InfoLibrary = "InfoLibrary";
        public const string MoneyTransfer = "MoneyTransfer";
        public const string MyAccount = "MyAccount";
        public const string Purchases = "Purchases";
        public const string SignUp = "SignUp";
        public const string Subscription = "Subscription";
        public const string Token = "Token";
        public const string VideoCalling = "VideoCalling";
        public const string ForgotPassword = "ForgotPassword";
        public const string ChangeEmail = "ChangeEmail";
        public const string ChangePassword = "ChangePassword";
        public const string Support = "Support";
        public const string TermsOfService = "TermsOfService";
        /// <summary>
        /// The value starts lowercase, unlike its field name and unlike Attachment below. The case
        /// is part of the string, so it is kept exactly as written.
        /// </summary>
        public const string AttachmentsLib = "attachmentsLib";
        public const string Attachment = "Attachment";
        public const string CalendarEvent = "CalendarEvent";
        public const string BuyMinutes = "BuyMinutes";
        public const string Session = "Session";
        public const string CallLog = "CallLog";
        /// <summary>
        /// The single-item report names are separate constants from CallReport, one each for calls,
        /// video calls and voicemails.
        /// </summary>
        public const string CallReport = "CallReport";
        public const string SingleCallReport = "SingleCallReport";
        public const string SingleVideoCallReport = "SingleVideoCallReport";
        public const string SingleVoicemailReport = "SingleVoicemailReport";
        public const string Reply = "Reply";
        public const string Threads = "Threads";
        public const string ThreadItems = "ThreadItems";
        public const string Vault = "Vault";
        /// <summary>
        /// The values from VaultFile through VaultJournalAttachment contain a slash and are
        /// lowercase, while Vault above and VaultAccount below are single PascalCase words.
        /// VaultAttachment and VaultJournalAttachment have no matching group in ActionNames.
        /// </summary>
        public const string VaultFile = "vault/file";
        public const string VaultItem = "vault/item";
        public const string VaultShare = "vault/share";
        public const string VaultDownload = "vault/download";
        public const string VaultFolder = "vault/folder";
        public const string VaultAttachment = "vault/attachment";
        public const string VaultJournalAttachment = "vault/journalattachment";
        public const string VaultAccount = "VaultAccount";
        public const string JournalEntry = "JournalEntry";
        /// <summary>
        /// JournalEntryV2 and JournalEntryDelete are names separate from JournalEntry, and neither
        /// has an action group of its own in ActionNames.
        /// </summary>
        public const string JournalEntryV2 = "JournalEntryV2";
        public const string JournalReport = "JournalReport";
        public const string JournalEntryDelete = "JournalEntryDelete";
        public const string JournalAttachment = "JournalAttachment";
        /// <summary>
        /// These four report names and eventTracking start lowercase, while JournalReport and the
        /// single-item report names above start uppercase.
        /// </summary>
        public const string CalendarReport = "calendarReport";
        public const string InfoLibraryReport = "infoLibraryReport";
        public const string ConversationReport = "conversationReport";
        public const string MoneyTransferReport = "moneyTransferReport";
        public const string EventTracking = "eventTracking";
        public const string StorageUploadToken = "StorageUploadToken";
        public const string StoreReceipt = "StoreReceipt";
        public const string LorlaRioCalling = "LorlaRioCalling";
        public const string LogReceiptRestore = "LogReceiptRestore";
        public const string Messaging = "Messaging";
    }
}
