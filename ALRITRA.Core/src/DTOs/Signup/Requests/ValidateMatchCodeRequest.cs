/*
 * Holds the match code to validate; it must be exactly six characters long.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class ValidateMatchCodeRequest
    {
        [Required]
        [StringLength(6, MinimumLength = 6)]
        public string MatchCode { get; set; }
    }
}
