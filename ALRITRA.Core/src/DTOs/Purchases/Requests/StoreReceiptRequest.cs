/*
 * Request describing an uploaded receipt: blob name, store type, purchase source, upload time and
 * transaction identifier are marked Required, while Key is optional and may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Purchases;

namespace ALRITRA.Core.DTOs.Purchases.Requests
{
    public class StoreReceiptRequest
    {
        [Required] public string BlobName { get; set; }
        public string Key { get; set; }
        [Required] public StoreType StoreType { get; set; }
        [Required] public PurchaseSource Source { get; set; }
        [Required] public DateTimeOffset UploadedWhen { get; set; }
        [Required] public string TransactionIdentifier { get; set; }
    }
}
