/*
 * Carries one item ID; if left unset, ItemID is 0.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs
{
    public class GetItemIDRequest
    {
        [Required]
        public int ItemID { get; set; }
    }

}
