/*
 * Records one Braintree sale for a user: transaction ID, date, amount, auth code and a sale type
 * string.
 */
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class BraintreeSaleTransaction
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public string AuthCode { get; set; }
        public string SaleType { get; set; }
    }
}
