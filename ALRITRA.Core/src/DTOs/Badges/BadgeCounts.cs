/*
 * Badge numbers for one response: the four totals of ActivityCounts plus separate counts prefixed
 * New for messages, calendar events, info cards and accountable payments.
 */
namespace ALRITRA.Core.DTOs.Badges
{
    public class BadgeCounts
    {
        public int NewMessageCount { get; set; }

        public int CalendarEventCount { get; set; }

        public int NewCalendarEventCount { get; set; }

        public int InfoLibraryCardCount { get; set; }

        public int NewInfoLibraryCardCount { get; set; }

        public int CallCount { get; set; }

        public int JournalEntryCount { get; set; }

        public int NewAccountablePaymentCount { get; set; }
    }
}
