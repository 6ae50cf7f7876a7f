/*
 * Holds the data for turning a verified pending signup into an account: the signup GUID and code,
 * the user's name, password, terms agreement, app ID and optional time zone. Names are limited to
 * 1 through 100 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class CreateAccountRequest
    {
        [Required]
        public string PendingSignupGuid { get; set; }

        [Required]
        public string Code { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string FirstName { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string LastName { get; set; }

        /// <summary>
        /// Checks only the length: "aaaaaaaa" passes, while a seven-character value fails.
        /// </summary>
        [Required]
        [MinLength(8)]
        public string Password { get; set; }

        /// <summary>
        /// Nullable so that Required rejects an omitted value; an explicit false still passes, so
        /// this attribute alone does not enforce agreement.
        /// </summary>
        [Required]
        public bool? TermsOfServiceAgreed { get; set; }

        [Required]
        public string AppId { get; set; }

        /// <summary>
        /// Both time zone fields are optional, and a request may carry either one, both or neither.
        /// </summary>
        public int? TimeZoneId { get; set; }
        public string WindowsTimeZoneId { get; set; }
    }
}
