/*
 * Records one credited purchase of call minutes, with purchase and credit times, the product, the
 * original and current transaction identifiers, and the quantity.
 */
using System;

namespace ALRITRA.Core.Models.Calling
{
    public class CallMinutesTransactionApple
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public DateTime PurchaseDate { get; set; }
        public string ProductID { get; set; }
        public string OriginalTransactionID { get; set; }
        public string TransactionID { get; set; }
        public int Quantity { get; set; }
        public DateTime CreditedWhen { get; set; }
    }
}
