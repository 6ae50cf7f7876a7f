/*
 * Carries a search term with the page number, page size and preview length for searching
 * conversations.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class SearchConversationsPagedRequest
    {
        public string SearchTerm { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        public int PreviewLength { get; set; }
    }
}
