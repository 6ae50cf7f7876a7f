/*
 * Logs one iTunes status update message with the time it was logged.
 */
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class iTunesStatusUpdateLog
    {
        public int ItemID { get; set; }
        public string Message { get; set; }
        public DateTime LoggedWhen { get; set; }
    }
}
