/*
 * Records a requested email change for a user: the current and new addresses, a code, and when the
 * request was entered.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class PendingEmailChange
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string CurrentEmail { get; set; }
        public string NewEmail { get; set; }
        public string Code { get; set; }
        public DateTime EntryDate { get; set; }
    }
}
