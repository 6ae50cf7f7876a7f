/*
 * Tracks a signup waiting for email verification: the code sent, when it was sent, counts of
 * verify and resend attempts, and whether it has been verified.
 */
using System;

namespace ALRITRA.Core.Models.Signup
{
    public class PendingSignup
    {
        public int ItemID { get; set; }
        public string ShortGuid { get; set; }
        public string Email { get; set; }
        public DateTime CreateDate { get; set; }
        public string EmailCode { get; set; }
        public DateTime SendDate { get; set; }
        public int VerifyAttempts { get; set; }
        public int ResendAttempts { get; set; }
        public bool Verified { get; set; }
    }
}
