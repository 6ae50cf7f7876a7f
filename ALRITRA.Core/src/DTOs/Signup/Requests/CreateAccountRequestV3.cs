/*
 * Holds the same account-creation fields as CreateAccountRequest, but checks the password by
 * pattern instead of by minimum length.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class CreateAccountRequestV3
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
        /// The password must have at least one ASCII letter, one digit and one listed symbol, use
        /// only those characters, and be at least 8 long: "abc12!xy" passes, while "abcdef12" (no
        /// symbol) and "abc 12!x" (a space) fail.
        /// </summary>
        [Required]
        [RegularExpression(@"^(?=.*[A-Za-z])(?=.*\d)(?=.*[\~\`\!\@\#\$\%\^\&\*\(\)_\-\+\=\{\[\}\]\|\\\:\;""\'\<\,\>\.\?\/])[A-Za-z\d\~\`\!\@\#\$\%\^\&\*\(\)_\-\+\=\{\[\}\]\|\\\:\;""\'\<\,\>\.\?\/]{8,}$")]
        public string Password { get; set; }

        /// <summary>
        /// Required rejects only a missing value, so false still passes this check.
        /// </summary>
        [Required]
        public bool? TermsOfServiceAgreed { get; set; }

        [Required]
        public string AppId { get; set; }

        public int? TimeZoneId { get; set; }
        public string WindowsTimeZoneId { get; set; }
    }
}
