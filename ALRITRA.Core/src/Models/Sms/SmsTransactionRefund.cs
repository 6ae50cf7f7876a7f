/*
 * Row of the TPSmsTransactionRefund table for one refund: its own transaction ID, the ID of the
 * transaction it refunds, the date, the amount, and the auth and response codes.
 */
using System;

namespace ALRITRA.Core.Models.Sms
{
    public class SmsTransactionRefund
    {
        public const string TableName = "TPSmsTransactionRefund";
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public string RefundedTransactionID { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public string AuthCode { get; set; }
        public string ResponseCode { get; set; }
    }
}
