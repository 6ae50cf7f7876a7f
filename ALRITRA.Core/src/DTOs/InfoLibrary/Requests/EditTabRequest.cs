/*
 * Carries an edit to a tab: its required ItemID and a required new name of at most 50 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class EditTabRequest
    {
        [Required]
        public int? ItemID { get; set; }
        [Required]
        [MaxLength(50, ErrorMessage = "Tab name cannot exceed {1} characters.")]
        public string Name { get; set; }
    }
}
