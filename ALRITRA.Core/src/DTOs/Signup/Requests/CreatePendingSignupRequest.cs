/*
 * Holds the email and optional reCAPTCHA token that begin a pending signup.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class CreatePendingSignupRequest
    {
        [Required]
        [RegularExpression(@"^\S+@\S+\.\S+$")]
        public string Email { get; set; }

        /// <summary>
        /// Has no attribute, so a null token passes model validation.
        /// </summary>
        public string RecaptchaToken { get; set; }
    }
}
