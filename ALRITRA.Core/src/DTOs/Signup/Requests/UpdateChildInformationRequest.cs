/*
 * Holds the oldest child's first name and birth date for a profile update.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class UpdateChildInformationRequest
    {
        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string OldestChildFirstName { get; set; }

        /// <summary>
        /// The nullable type lets Required reject an omitted date; a non-nullable DateTime would
        /// bind to its default instead.
        /// </summary>
        [Required]
        public DateTime? OldestChildBirthDate { get; set; }
    }
}
