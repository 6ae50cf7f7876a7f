/*
 * Row of TPMfaSmsLog that records an SMS MFA code sent for a login, its verify attempts, and
 * whether and when it was verified.
 */
using System;
using SqlKata;

namespace ALRITRA.Core.Models.UserAccount
{
    public class MfaSmsLog
    {
        public const string TableName = "TPMfaSmsLog";

        /// <summary>
        /// SqlKata's Ignore attribute keeps ItemID out of insert and update columns.
        /// </summary>
        [Ignore]
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int LoginLogID { get; set; }
        public string Code { get; set; }
        public DateTimeOffset SentWhen { get; set; }
        public int VerifyAttempts { get; set; }
        public bool Verified { get; set; }
        public DateTimeOffset? VerifiedWhen { get; set; }

    }
}
