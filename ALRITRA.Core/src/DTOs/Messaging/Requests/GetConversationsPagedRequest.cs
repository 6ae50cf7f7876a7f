/*
 * Carries a page number and page size for listing conversations, plus a preview length that has no
 * default.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetConversationsPagedRequest
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        public int PreviewLength { get; set; }
    }
}
