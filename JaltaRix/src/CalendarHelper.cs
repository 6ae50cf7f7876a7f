using System;
using System.Collections.Generic;

namespace JaltaRix
{
    public static class CalendarHelper
    {
        public static DateTime FirstDayOfMonth(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, 1);
        }

        public static DateTime LastDayOfMonth(DateTime dateTime)
        {
            DateTime firstDayOfTheMonth = new DateTime(dateTime.Year, dateTime.Month, 1);
            // Going to the next month and back one day copes with 28 to 31 day months and leap
            // years.
            return firstDayOfTheMonth.AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// The week runs Sunday to Saturday. For example, Wednesday the 10th goes back 3 days to
        /// Sunday the 7th. The time of day is kept.
        /// </summary>
        public static DateTime FirstDayOfWeek(DateTime dateTime)
        {
            if (dateTime.DayOfWeek == DayOfWeek.Sunday)
                return dateTime; // return today since it is sunday

            // Get the first day of the week, return Sunday
            return dateTime.AddDays(0 - (int)dateTime.DayOfWeek);
        }

        /// <summary>
        /// For example, Wednesday the 10th moves forward 3 days to Saturday the 13th.
        /// </summary>
        public static DateTime LastDayOfWeek(DateTime dateTime)
        {
            if (dateTime.DayOfWeek == DayOfWeek.Saturday)
                return dateTime; // return today since it is Saturday

            //Get the last day of the week 
            return dateTime.AddDays(6 - (int)dateTime.DayOfWeek);
        }

        /// <summary>
        /// Start of the visible grid: the Sunday on or before the 1st, which may fall in the
        /// previous month.
        /// </summary>
        public static DateTime FirstDayOfCalendarMonth(DateTime dateTime)
        {
            return FirstDayOfWeek(FirstDayOfMonth(dateTime));
        }

        /// <summary>
        /// End of the visible grid: the Saturday on or after the last day, which may fall in the
        /// next month.
        /// </summary>
        public static DateTime LastDayOfCalendarMonth(DateTime dateTime)
        {
            return LastDayOfWeek(LastDayOfMonth(dateTime));
        }

        /// <summary>
        /// Every day of the month of dateTime, from the 1st to the last day, each at midnight.
        /// </summary>
        public static List<DateTime> GetMonthDays(DateTime dateTime)
        {
            var start = FirstDayOfMonth(dateTime.Date);
            var end = LastDayOfMonth(dateTime.Date);
            var dates = new List<DateTime>();
            while (start <= end)
            {
                dates.Add(start.Date);
                start = start.AddDays(1);
            }

            return dates;
        }

        /// <summary>
        /// The rule in words for the Rebrand calendar, which passes the end date already written
        /// out ("Friday, May 1, 2026") or empty when the series has no end to show.
        /// </summary>
        public static string EnglishFromRRuleNewFormat(string rRule, string untilDate)
        {
            return ALRITRA.Core.Helpers.CalendarHelper.EnglishFromRRule(rRule, untilDate);
        }

        /// <summary>
        /// The event's schedule in words for the create/edit page, read from its pickers:
        /// "Friday, May 1, 2026 at 3:00 PM - 4:00 PM (Eastern Time)", a span over days names both
        /// dates, and an all-day event says "all day" instead of the times.
        /// </summary>
        public static string EnglishDescriptionFormat(DateTime start, DateTime end, string timeZoneEnglish, bool isAllDay)
        {
            const string dateFormat = "dddd, MMMM d, yyyy";
            const string timeFormat = "h:mm tt";
            string text;

            if (isAllDay)
            {
                text = start.Date == end.Date
                    ? $"{start.ToString(dateFormat)}, all day"
                    : $"{start.ToString(dateFormat)} - {end.ToString(dateFormat)}, all day";
            }
            else
            {
                text = start.Date == end.Date
                    ? $"{start.ToString(dateFormat)} at {start.ToString(timeFormat)} - {end.ToString(timeFormat)}"
                    : $"{start.ToString(dateFormat)} at {start.ToString(timeFormat)} - {end.ToString(dateFormat)} at {end.ToString(timeFormat)}";
            }

            if (!string.IsNullOrEmpty(timeZoneEnglish))
                text += $" ({timeZoneEnglish})";

            return text;
        }

        #region Yearly

        public static DateTime FirstDayOfYear(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, 1, 1);
        }

        public static DateTime LastDayOfYear(DateTime dateTime)
        {
            DateTime jan1 = new DateTime(dateTime.Year, 1, 1);
            DateTime dec31 = jan1.AddYears(1).AddDays(-1);
            return dec31;
        }

        #endregion
    }
}
