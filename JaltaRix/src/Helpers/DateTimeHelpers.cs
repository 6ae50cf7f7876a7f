/*
 * Formats a date's day of month as an English ordinal such as 1st, 22nd or 15th.
 */
using System;

namespace JaltaRix.Helpers
{
    public static class DateTimeHelpers
    {
        public static string ToDayWithSuffix(this DateTime dateTime)
        {
            return $"{dateTime.Day}{GetDaySuffix(dateTime.Day)}";
        }

        public static string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                // Days 11, 12 and 13 land here, so 12 gives 12th, not 12nd.
                default:
                    return "th";
            }
        }
    }
}
