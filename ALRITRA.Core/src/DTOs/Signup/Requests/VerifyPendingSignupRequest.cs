/*
 * Holds the short GUID and code that verify a pending signup; both are required.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class VerifyPendingSignupRequest
    {
        [Required]
        public string ShortGuid { get; set; }

        [Required]
        public string Code { get; set; }
    }
}
