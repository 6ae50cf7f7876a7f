/*
 * Cache entry holding a reset status for a mobile phone number, with its timestamp.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class ResetCodeCacheEntry
    {
        public string MobilePhone { get; set; }
        public string Status { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
