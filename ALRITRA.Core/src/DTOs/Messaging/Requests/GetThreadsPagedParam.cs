/*
 * Carries a page number and page size, with an optional ThreadID that may be null.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetThreadsPagedParam
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public int? ThreadID { get; set; }
    }
}
