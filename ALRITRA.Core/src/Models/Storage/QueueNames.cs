/*
 * Gathers storage queue names as string constants so that code which writes to a queue and code
 * which reads from it share one value. Several queues have a partner whose value is the base value
 * with a -poison suffix.
 */
namespace ALRITRA.Core.Models.Storage
{
    /// <summary>
    /// Each value is const, so it can be used in attribute arguments and switch labels, and it is
    /// copied into every assembly that references it; a change needs those assemblies rebuilt.
    /// </summary>
    public class QueueNames
    {
        public const string BraintreeWebhook = "braintree-webhook";
        public const string CallReport = "callreport";
        public const string CalendarReport = "calreport";
        public const string iTunesPolling = "itunes-polling";
        public const string JournalReport = "journalreport";
        public const string IPReport = "ipreport";
        public const string PaymentsReport = "paymentsreport";
        public const string InfoLibraryReport = "infolibraryreport";
        public const string MailSend = "mail-send";
        public const string PostmarkWebhook = "postmark-webhook";
        /// <summary>
        /// Same string as ContainerNames.PostmarkBatchSend, though the two constants are
        /// independent of each other.
        /// </summary>
        public const string PostmarkBatchSend = "postmark-batch-send";
        /// <summary>
        /// Each ...Poison value in this class is its base queue's value plus -poison, for example
        /// postmark-batch-send and postmark-batch-send-poison; renaming a base queue without its
        /// partner breaks that pairing.
        /// </summary>
        public const string PostmarkBatchSendPoison = "postmark-batch-send-poison";
        public const string PostmarkBatch = "postmark-batch";
        public const string PostmarkBatchPoison = "postmark-batch-poison"; 
        public const string PostmarkDirectSend = "postmark-direct";
        public const string Push = "push";
        public const string ReportUnified = "report-unified";
        public const string Report = "report";
        public const string ReportArchive = "report-archive";
        public const string ReportLegacy = "report-legacy";
        public const string ReportAdminPrinted = "report-admin-printed";
        public const string ReportAdminReceipt = "report-admin-receipt";
        public const string ReportAdminTask = "report-admin-task";
        public const string Sms = "sms";
        public const string SmsRefund = "sms-refund";
        public const string TwilioWebhook = "twilio-webhook";
        /// <summary>
        /// Differs from SmsType.MultipleAccountPWReset, whose value is multiple-account-reset, so
        /// the two strings are not interchangeable.
        /// </summary>
        public const string MultipleAccountPWReset = "multiple-account-pw-reset";
        public const string TwilioMessagesWebhook = "twilio-messages-webhook";
        public const string VaultDelete = "vaultdelete";
        public const string VaultThumb = "vaultthumb";
        public const string Notify = "notify";
        public const string DwollaWebhook = "dwolla-webhook";
        public const string PlaidWebhook = "plaid-webhook";
        public const string MuxJob = "mux-job";
        public const string MuxJobTranscript = "mux-job-transcript";
        public const string CompositionWebhook = "composition-webhook";
        public const string TwilioRecordingCompleted = "twilio-recording-completed";
        /// <summary>
        /// The constant's name and its value differ: the queue it names is
        /// twilio-videocall-transcript.
        /// </summary>
        public const string LorlaRioCallTranscript = "twilio-videocall-transcript";
        public const string TwilioCompositionJob = "twilio-composition-job";
        public const string TwilioRoomWebhook = "twilio-room-webhook";
        public const string AppleWebhook = "apple-webhook";
        public const string AppleRefreshReceipt = "apple-refresh-receipt";
        /// <summary>
        /// Another -poison partner, this one for AppleRefreshReceipt; AppleReceiptPoison,
        /// RevenueCatWebhookPoison and BloomreachBatchTrackingPoison follow the same pattern.
        /// </summary>
        public const string AppleRefreshReceiptPoison = "apple-refresh-receipt-poison";
        public const string AppleReceipt = "apple-receipt";
        public const string AppleReceiptPoison = "apple-receipt-poison";
        public const string RevenueCatWebhook = "revenuecat-webhook";
        public const string RevenueCatWebhookPoison = "revenuecat-webhook-poison";
        public const string PrintService = "print-service";
        public const string GooglePlayWebhook = "google-play-webhook";
        public const string DeleteCallRecording = "delete-call-recording";
        public const string BloomreachEvents = "bloomreach-events";
        public const string BloomreachBatchTracking = "bloomreach-batch-tracking";
        public const string BloomreachBatchTrackingPoison = "bloomreach-batch-tracking-poison";
        public const string AssemblyAiWebhook = "assemblyai-webhook";
        public const string AssemblyAiJob = "assemblyai-job";
        public const string StripeWebhook = "stripe-webhook";
        public const string NotificationOutcome = "notification-outcome";
        public const string AuditLog = "audit-log";
        public const string InvalidUserToken = "invalid-user-token";
        public const string SearchDocumentUpdate = "search-document-update";
    }
}
