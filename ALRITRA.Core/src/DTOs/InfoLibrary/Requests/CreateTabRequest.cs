/*
 * Carries the name for a new tab, required and at most 50 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class CreateTabRequest
    {
        [Required]
        [MaxLength(50, ErrorMessage = "Tab name cannot exceed {1} characters.")]
        public string Name { get; set; }
    }
}
