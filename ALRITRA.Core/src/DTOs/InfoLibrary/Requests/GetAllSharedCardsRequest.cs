/*
 * Offers the same search, filter and sort options as GetAllCardsRequest, without a tab ID.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class GetAllSharedCardsRequest
    {
        public string SearchTerm { get; set; }
        public FilterCardsBy FilterBy { get; set; }
        public SortCardsBy SortBy { get; set; }
    }
}
