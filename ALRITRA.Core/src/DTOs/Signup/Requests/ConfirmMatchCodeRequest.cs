/*
 * Holds the user ID and match code used to confirm an account match.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class ConfirmMatchCodeRequest
    {
        [Required]
        public int UserId { get; set; }

        /// <summary>
        /// StringLength with an equal minimum and maximum accepts exactly six characters; for
        /// example "12345" and "1234567" both fail.
        /// </summary>
        [Required]
        [StringLength(6, MinimumLength = 6)]
        public string MatchCode { get; set; }
    }
}
