/*
 * Holds the data a client sends to record a store purchase: the transaction ID, the store type and
 * the source of the purchase. All three are marked required.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Purchases;

namespace ALRITRA.Core.DTOs.Purchases.Requests
{
    public class InsertPurchaseRequest
    {
        [Required]
        public string TransactionID { get; set; }

        [Required]
        public StoreType StoreType { get; set; }

        [Required]
        public PurchaseSource Source { get; set; }
    }
}
