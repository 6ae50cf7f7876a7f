/*
 * Describes a stored receipt row, with its table named in TableName, and a subclass that adds an
 * Email field to the same columns.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.Purchases
{
    public class StoreReceipt
    {
        public const string TableName = "TPStoreReceipt";

        /// <summary>
        /// SqlKata's Ignore keeps ID out of the columns it generates for insert and update from
        /// this object.
        /// </summary>
        [SqlKata.Ignore]
        public int ID { get; set; }
        public int UserID { get; set; }
        public string BlobName { get; set; }
        public string Key { get; set; }
        public StoreType StoreType { get; set; }
        public PurchaseSource Source { get; set; }
        public DateTimeOffset UploadedWhen { get; set; }
        public string TransactionIdentifier { get; set; }
    }

    public class StoreReceiptWithEmail : StoreReceipt
    {
        public string Email { get; set; }
    }
}
