/*
 * Holds the email whose eligibility for signup is being checked.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class GetIsValidSignupEmailRequest
    {
        [Required]
        [RegularExpression(@".+@.+\..+")]
        public string Email { get; set; }
    }
}
