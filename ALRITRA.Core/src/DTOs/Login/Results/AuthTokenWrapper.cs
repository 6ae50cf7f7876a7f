/*
 * Bundles a login's token string with the user's id and name, an optional case id, a push
 * notification tag and two nullable membership expiry dates.
 */
using System;

namespace ALRITRA.Core.DTOs.Login.Results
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
