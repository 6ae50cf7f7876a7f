/*
 * Defines three plain data records for in-app store purchases. The first is a receipt-restore log
 * row and the second a purchase log row, and each names its table through a TableName constant.
 * The third is a transaction summary with tier, start and end dates, store and trial flag. None of
 * them has behavior: callers fill and read the properties, and the classes only shape the values.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.Purchases
{
    public class LogReceiptRestore
    {
        public const string TableName = "TPReceiptRestoreLog";

        /// <summary>
        /// SqlKata leaves properties marked Ignore out of the insert and update columns it builds
        /// from this object, so ID is never written from here.
        /// </summary>
        [SqlKata.Ignore]
        public int ID { get; set; }
        public int UserID { get; set; }
        public string UserAgent { get; set; }
        public string StoreType { get; set; }
        public DateTimeOffset LoggedWhen { get; set; }
        public string CustomerInfoJson { get; set; }
        public bool? Successful { get; set; }
        public ALRITRA.Core.Models.Logging.ReceiptRestoreType RestoreType { get; set; }
    }

    public class PurchaseLog
    {
        public const string TableName = "TPPurchaseLog";

        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public StoreType StoreType { get; set; }
        public PurchaseSource Source { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
        /// <summary>
        /// ProcessingStartedWhen, ProcessedWhen and Error can be null or empty, so a row can exist
        /// before those steps are recorded; Processing is a plain bool with no such unset state.
        /// </summary>
        public bool Processing { get; set; }
        public DateTimeOffset? ProcessingStartedWhen { get; set; }
        public DateTimeOffset? ProcessedWhen { get; set; }
        public string Error { get; set; }
    }

    public class RevenueCatTransaction
    {
        public int UserID { get; set; }
        public int Tier { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Store uses the subscription type enum, not the StoreType used by the two log classes
        /// above.
        /// </summary>
        public ALRITRA.Core.Models.Subscription.SubscriptionTypes Store { get; set; }
        public bool IsTrial { get; set; }
    }
}
