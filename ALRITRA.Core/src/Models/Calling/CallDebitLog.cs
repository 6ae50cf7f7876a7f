/*
 * Records one debit of call minutes for a user, tying the minutes taken to a CallSid and a
 * duration.
 */
using System;

namespace ALRITRA.Core.Models.Calling
{
    public class CallDebitLog
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string CallSid { get; set; }
        public int Duration { get; set; }
        public int MinutesDebited { get; set; }
        public DateTime DebitedWhen { get; set; }
    }
}
