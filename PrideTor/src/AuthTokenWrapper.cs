/*
 * Bundles an auth token with the user's ID and name, an optional case ID, a push notification tag
 * and optional membership expiry dates.
 */
using System;

namespace PrideTor
{
    public class AuthTokenWrapper
    {
        public string AuthToken { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public int? CaseID { get; set; }
        public string PushNotificationTag { get; set; }
        public DateTime? PremiumMembershipExpDate { get; set; }
        public DateTime? AppleMembershipExpDate { get; set; }
    }
}
