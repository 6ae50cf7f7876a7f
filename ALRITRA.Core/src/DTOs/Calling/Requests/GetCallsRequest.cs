/*
 * Filter, page number and search term for listing calls; omitted values take their type defaults.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    using ALRITRA.Core.Models.Calling;

    public class GetCallsRequest
    {
        public FilterCallsBy Filter { get; set; }

        public int PageNumber { get; set; }

        public string SearchTerm { get; set; }
    }
}
