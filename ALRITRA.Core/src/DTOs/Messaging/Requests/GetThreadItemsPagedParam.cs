/*
 * Holds paging parameters for a thread's items, the same as GetLatestThreadItemsParam without
 * ItemID. CheckForNew starts true, and the nullable members can stay unset.
 */
using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetThreadItemsPagedParam
    {
        public DateTime MostRecent { get; set; }
        public long? MostRecentTicks { get; set; }
        public int PageSize { get; set; }
        public int ThreadID { get; set; }
        public bool CheckForNew { get; set; } = true;
        public bool? IncludeCallEvents { get; set; }
    }
}
