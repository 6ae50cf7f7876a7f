/*
 * Identifies the tab whose cards to fetch; TabID is required.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class GetCardsRequest
    {
        [Required]
        public int? TabID { get; set; }
    }
}
