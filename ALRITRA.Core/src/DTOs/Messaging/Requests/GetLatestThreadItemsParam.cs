/*
 * Holds query parameters for a thread's items: a MostRecent time, optional ticks, a page size, and
 * thread and item ids. CheckForNew starts true, and the nullable members let an omitted value
 * differ from 0 or false.
 */
using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetLatestThreadItemsParam
    {
        public DateTime MostRecent { get; set; }
        public long? MostRecentTicks { get; set; }
        public int PageSize { get; set; }
        public int ThreadID { get; set; }
        public int ItemID { get; set; }
        public bool CheckForNew { get; set; } = true;
        public bool? IncludeCallEvents { get; set; }
    }
}
