/*
 * Logs a captured iTunes receipt for a user in raw and JSON form, with the capture date and the
 * user's email and name.
 */
using ALRITRA.Core.ThirdParty.Braintree;
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class iTunesReceiptLog
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string ReceiptData { get; set; }
        public string ReceiptDataJson { get; set; }
        public DateTime CaptureDate { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
    }
}
