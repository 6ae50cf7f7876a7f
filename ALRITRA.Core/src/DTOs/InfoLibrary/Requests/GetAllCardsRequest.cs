/*
 * Asks for one tab's cards, where TabID is required and search, filter and sort are optional.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class GetAllCardsRequest
    {
        [Required]
        public int? TabID { get; set; }
        public string SearchTerm { get; set; }
        /// <summary>
        /// Unset filter and sort bind to their enums' zero values.
        /// </summary>
        public FilterCardsBy FilterBy { get; set; }
        public SortCardsBy SortBy { get; set; }
    }
}
