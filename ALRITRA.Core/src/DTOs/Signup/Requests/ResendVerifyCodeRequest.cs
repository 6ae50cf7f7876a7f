/*
 * Holds the required short GUID of the pending signup whose verification code should be sent
 * again.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class ResendVerifyCodeRequest
    {
        [Required]
        public string ShortGuid { get; set; }
    }
}
