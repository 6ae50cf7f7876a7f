/*
 * Identifies the single card to fetch; a missing ID fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class GetCardRequest
    {
        [Required]
        public int? CardID { get; set; }
    }
}
