/*
 * Identifies the tab to delete; a missing ID fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class DeleteTabRequest
    {
        [Required]
        public int? TabID { get; set; }
    }
}
