/*
 * Row of the TPSmsTransaction table for one SMS payment transaction of a user, with its date,
 * amount, auth code and response code.
 */
using System;

namespace ALRITRA.Core.Models.Sms
{
    public class SmsTransaction
    {
        public const string TableName = "TPSmsTransaction";
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Amount { get; set; }
        public string AuthCode { get; set; }
        public string ResponseCode { get; set; }
    }
}
