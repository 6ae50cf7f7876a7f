/*
 * Holds only the four New counts of BadgeCounts, without the totals for events, cards, calls or
 * journal entries.
 */
namespace ALRITRA.Core.DTOs.Badges
{
    public class BadgeCountsV2
    {
        public int NewMessageCount { get; set; }
        public int NewCalendarEventCount { get; set; }
        public int NewInfoLibraryCardCount { get; set; }
        public int NewAccountablePaymentCount { get; set; }
    }
}
