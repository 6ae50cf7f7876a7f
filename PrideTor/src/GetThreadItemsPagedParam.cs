/*
 * Paging input for thread items, anchored on a most-recent time given as a DateTime or as optional
 * ticks; CheckForNew defaults to true.
 */
using System;

namespace PrideTor
{
    public class GetThreadItemsPagedParam
    {
        public DateTime MostRecent { get; set; }
        public long? MostRecentTicks { get; set; }
        public bool CheckForNew { get; set; } = true;

        public int PageSize { get; set; }
        public int ThreadID { get; set; }
    }
}
