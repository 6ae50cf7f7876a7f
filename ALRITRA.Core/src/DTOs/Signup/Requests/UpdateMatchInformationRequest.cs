/*
 * Holds the co-parent's names and the oldest child's first name and birth date used to update
 * match information. Each name is limited to 1 through 100 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class UpdateMatchInformationRequest
    {
        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string CoParentFirstName { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string CoParentLastName { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string OldestChildFirstName { get; set; }

        /// <summary>
        /// Nullable so that Required can reject a missing birth date.
        /// </summary>
        [Required]
        public DateTime? OldestChildBirthDate { get; set; }
    }
}
