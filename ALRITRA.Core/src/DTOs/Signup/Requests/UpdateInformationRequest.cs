/*
 * Holds a user's first and last names and time zone ID for an information update.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class UpdateInformationRequest
    {
        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string FirstName { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string LastName { get; set; }

        /// <summary>
        /// Required rejects null and Range rejects values outside 1 through 255; for example 0 and
        /// 256 both fail.
        /// </summary>
        [Required]
        [Range(1, 255)]
        public int? TimeZoneId { get; set; }
    }
}
