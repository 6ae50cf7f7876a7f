/*
 * Page number and page size for listing threads, plus an optional thread ID.
 */
namespace PrideTor
{
    public class GetThreadsPagedParam
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }

        public int? ThreadID { get; set; }
    }
}
