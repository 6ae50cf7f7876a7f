/*
 * Collects blob storage container names, plus one Cosmos DB container name, as shared string
 * values so that code storing and reading a container refers to the same name.
 */
namespace ALRITRA.Core.Models.Storage
{
    /// <summary>
    /// Every member except ReportAttachments is static readonly, so only ReportAttachments can be
    /// used in attribute arguments or switch labels.
    /// </summary>
    public class ContainerNames
    {
        /// <summary>
        /// This string is also a queue name in QueueNames; the two constants are independent, so
        /// renaming one leaves the other unchanged.
        /// </summary>
        public static readonly string BraintreeWebhook = "braintree-webhook";
        public static readonly string UserAttachments = "user-attachments";
        public static readonly string MailAttachments = "mail-attachments";
        public static readonly string UploadAttachments = "upload-attachments";
        public static readonly string JournalAttachments = "journal-attachments";
        public static readonly string ReportArchive = "report-archive";
        public static readonly string ReportCertified = "report-certified";
        public static readonly string ReportTemp = "report-temp";
        public static readonly string Vault = "vault";
        public static readonly string VaultThumbs = "vault-thumbs";
        public static readonly string CallRecordings = "call-recordings";
        public static readonly string SubpoenaFiles = "subpoena-files";
        public static readonly string RecordVault = "record-vault";
        public static readonly string AppleWebhook = "apple-webhook";
        public static readonly string AppleRefreshReceipt = "apple-refresh-receipt";
        public static readonly string AppleReceipt = "apple-receipt";
        public static readonly string VideoCallRecordings = "video-call-recordings";
        public static readonly string VideoCallRecordingsRaw = "video-call-recordings-raw";
        public static readonly string AppStoreReceipts = "app-store-receipts";
        public static readonly string GooglePlayWebhook = "google-play-webhook";
        public static readonly string StripeReceipts = "stripe-receipts";
        public static readonly string iTunesReceipts = "itunes-receipts";
        public static readonly string PostmarkBatchSend = "postmark-batch-send";
        public static readonly string AdminPortalTemp = "admin-portal-download";
        /// <summary>
        /// Being const, this value is copied into each assembly that uses it, so changing it means
        /// rebuilding those assemblies.
        /// </summary>
        public const string ReportAttachments = "report-attachments";
    }

    public class CosmosDbContainerNames
    {
        /// <summary>
        /// The member is named AuditLog but the container it names is UserContainer, so look up
        /// this value rather than the member name.
        /// </summary>
        public static readonly string AuditLog = "UserContainer";
    }
}
