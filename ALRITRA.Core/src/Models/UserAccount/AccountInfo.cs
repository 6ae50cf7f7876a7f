/*
 * Carries a user's account details and preferences: names, contact details, time zone, SMS MFA and
 * email settings, plus computed full name and initials.
 */
using ALRITRA.Core.Helpers;
using SqlKata;

namespace ALRITRA.Core.Models.UserAccount
{
    public class AccountInfo : IUserInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ContactPhone { get; set; }
        public bool SendNewMessageEmails { get; set; }
        public int UserTimeZoneID { get; set; }
        public string TimeZoneIdentifier { get; set; }
        public bool MfaSmsEnabled { get; set; }       
        public bool? BrandConsistencyEnabled { get; set; }
        public bool? TraceUser { get; set; }

        /// <summary>
        /// Joins the two names with a single space even when one is null, so Ann with a null last
        /// name gives "Ann ".
        /// </summary>
        public string FullName { get { return this.FirstName + " " + this.LastName; } }
        /// <summary>
        /// CommonHelper.GetInitials computes this value from the two names on every read; it is not
        /// stored.
        /// </summary>
        public string Initials { get { return CommonHelper.GetInitials(this.FirstName, this.LastName); } }        
    }
}
