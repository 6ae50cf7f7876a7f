/*
 * Holds the co-parent's first and last names, each 1 to 100 characters, and an optional email.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class UpdateCoparentInformationRequest
    {
        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string CoParentFirstName { get; set; }

        [Required]
        [StringLength(100, MinimumLength = 1)]
        public string CoParentLastName { get; set; }

        /// <summary>
        /// Has no attributes, so any string, including null, passes model validation.
        /// </summary>
        public string CoparentEmail { get; set; }

    }
}
