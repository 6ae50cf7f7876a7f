/*
 * Holds the profile details shown for an account that is not yet matched: the user's and
 * co-parent's names and emails, the match code, the oldest child's details, time zone, SMS MFA
 * status and phone number.
 */
using System;

namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class GetUnmatchedAccountInfoResult
    {
        public string MatchCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CoparentEmail { get; set; }
        public string CoparentFirstName { get; set; }
        public string CoparentLastName { get; set; }
        public string ChildFirstName { get; set; }
        /// <summary>
        /// Non-nullable, so an unset birth date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ChildBirthdate { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// Carried alongside the TimeZone string, and the two are not linked.
        /// </summary>
        public int TimeZoneId { get; set; }
        public bool MfaSmsEnabled { get; set; }
        public string PhoneNumber { get; set; }
    }
}
