/*
 * Identifies the card to delete; a missing ID fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class DeleteCardRequest
    {
        [Required]
        public int? CardID { get; set; }
    }
}
