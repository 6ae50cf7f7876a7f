/*
 * Four totals, one per activity kind; BadgeCounts repeats all four and adds counts prefixed New.
 */
namespace ALRITRA.Core.DTOs.Badges
{
    public class ActivityCounts
    {
        public int CalendarEventCount { get; set; }

        public int CallCount { get; set; }

        public int InfoLibraryCardCount { get; set; }

        public int JournalEntryCount { get; set; }
    }
}
