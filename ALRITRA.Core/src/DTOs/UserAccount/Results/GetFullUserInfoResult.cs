/*
 * Returns the user's profile, time zone, date format, MFA and co-parent settings as the Value of a
 * result coded with GetFullUserInfoError. Only the name parts are stored; full names and initials
 * are worked out on every read.
 */
using ALRITRA.Core.Helpers;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class GetFullUserInfoResult : ApiRequestResult<GetFullUserInfoResponse, GetFullUserInfoError>
    {
    }
    public class GetFullUserInfoResponse
    {
        public int UserId { get; set; }
        public int CaseId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Joins the two parts with one space, so "A" and "B" give "A B". A null part counts as
        /// empty, giving "A " or " B".
        /// </summary>
        public string FullName { get => FirstName + " " + LastName; }

        /// <summary>
        /// Calls CommonHelper.GetInitials on every read; nothing is cached.
        /// </summary>
        public string Initials { get => CommonHelper.GetInitials(FirstName, LastName); }
        public string Email { get; set; }

        public string PhoneNumber { get; set; }
        public bool SendNewMessageEmails { get; set; }
        public int TimeZoneId { get; set; }
        public string TimeZoneIdentifierString { get; set; }
        public string TimeZoneNameForMomentJs { get; set; }
        public int DateFormatId { get; set; }
        public string ShortDateFormat { get; set; }
        public string DateFormatName { get; set; }
        public bool MfaSmsEnabled { get; set; }
        public bool BiometricsEnabled { get; set; }
        /// <summary>
        /// Nullable, so an unknown setting can be told apart from false.
        /// </summary>
        public bool? BrandConsistencyEnabled { get; set; }

        public string CoparentFirstName { get; set; }
        public string CoparentLastName { get; set; }
        /// <summary>
        /// Uses the same one-space join as FullName, applied to the coparent name parts.
        /// </summary>
        public string CoparentFullName { get => CoparentFirstName + " " + CoparentLastName; }

        public string CoparentInitials { get => CommonHelper.GetInitials(CoparentFirstName, CoparentLastName); }

        public bool? TraceUser { get; set; }
    }
}
