/*
 * Holds a user's block of call minutes that has an expiry date, with the amount included, the
 * balance left, and the subscription and transaction identifiers it came from.
 */
using System;

namespace ALRITRA.Core.Models.Calling
{
    public class CallExpiringMinutes
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int MinutesIncluded { get; set; }
        public int MinutesBalance { get; set; }
        public string SubscriptionID { get; set; }
        public string TransactionID { get; set; }
        public DateTime ExpiryDate { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// IsApple is a plain flag on the row.
        /// </summary>
        public bool IsApple { get; set; }
    }
}
