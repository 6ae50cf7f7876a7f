/*
 * Cache entry holding a user's verification code confirmation status and the time it was recorded.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class ConfirmVerificationCodeCacheEntry
    {
        public int UserID { get; set; }
        public string Status { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
