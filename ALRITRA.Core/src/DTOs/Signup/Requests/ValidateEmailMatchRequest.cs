/*
 * Holds the required email used to look up an account match.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class ValidateEmailMatchRequest
    {
        [Required]
        public string MatchEmail { get; set; }
    }
}
