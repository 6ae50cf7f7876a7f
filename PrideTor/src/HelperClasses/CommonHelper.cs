using System;

namespace PrideTor.HelperClasses
{
    /// <summary>
    /// Checks made on the sign-in answer (AuthTokenWrapper) before the app is entered.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The account has a case once the other parent has signed up and the two are matched.
        /// </summary>
        public static bool HasValidCaseID(int? caseID)
        {
            return caseID.HasValue && caseID.Value > 0;
        }

        /// <summary>
        /// Premium while either the web membership or the Apple membership has not expired yet;
        /// a null date means that membership is absent.
        /// </summary>
        public static bool HasValidPremiumMembership(DateTime? premiumMembershipExpDate, DateTime? appleMembershipExpDate)
        {
            DateTime now = DateTime.UtcNow;
            return (premiumMembershipExpDate.HasValue && premiumMembershipExpDate.Value > now)
                || (appleMembershipExpDate.HasValue && appleMembershipExpDate.Value > now);
        }
    }
}
