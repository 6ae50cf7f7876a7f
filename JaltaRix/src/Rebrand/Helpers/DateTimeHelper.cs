/*
 * Turns DateTime and DateTimeOffset values into display strings for the current culture and local
 * time zone. Most public methods first convert a UTC value to local time with
 * TimeZoneInfo.ConvertTimeFromUtc. They then format it either with a culture pattern or through
 * FormatCallDate and FormatConversationDate, which choose time, weekday or date depending on the
 * value's age. Each try-wrapped method passes any exception to RaygunHelper.SendInBackground and
 * returns an empty string instead of throwing. FormatNotificationDate builds a relative "ago"
 * phrase from the gap to the local clock.
 */
using System;
using System.Globalization;


namespace JaltaRix.Rebrand.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// UtcDateTime drops the offset before conversion, and the local result goes through
        /// FormatCallDate, so the output can be a time, an English weekday name or a date.
        /// </summary>
        public static string UtcDateTimeOffsetToString(DateTimeOffset value)
        {
            try { return FormatCallDate(TimeZoneInfo.ConvertTimeFromUtc(value.UtcDateTime, TimeZoneInfo.Local)); }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// Converting first matters: a UTC value late in the day can fall on the next or previous
        /// local date, and that local date is what gets printed.
        /// </summary>
        public static string UtcDateTimeOffsetToLocalShortDateString(DateTimeOffset value)
        {
            try 
            { 
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value.UtcDateTime, TimeZoneInfo.Local);
                return localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// Formats the offset's own clock time as given; no conversion to the local zone happens
        /// here.
        /// </summary>
        public static string DateTimeOffsetToLocalShortDateString(DateTimeOffset value)
        {
            try 
            { 
                return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string DateTimeOffsetToLocalShortTimeString(DateTimeOffset value)
        {
            try 
            { 
                return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// ToShortDateString and ToShortTimeString follow the current culture's short patterns;
        /// only the joining word " at " is fixed English.
        /// </summary>
        public static string UtcDateTimeOffsetToLocalShortDateAtShortTimeString(DateTimeOffset value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value.UtcDateTime, TimeZoneInfo.Local);
                return localTime.ToShortDateString() + " at " + localTime.ToShortTimeString();
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// ConvertTimeFromUtc throws when value.Kind is Local, so a local DateTime yields an empty
        /// string here and in the other DateTime-taking Utc methods; Unspecified kind is treated as
        /// UTC.
        /// </summary>
        public static string UtcDateTimeToString(DateTime value)
        {
            try { return FormatCallDate(TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local)); }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string UtcDateTimeToConversationDateTime(DateTime value)
        {
            try { return FormatConversationDate(TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local)); }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// Same choice as FormatConversationDate, made after conversion: a value that converts to
        /// 09:30 today gives the short time, one that converts to 23:00 yesterday gives the short
        /// date.
        /// </summary>
        public static string UtcDateTimeOffsetToConversationDateTime(DateTimeOffset value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value.UtcDateTime, TimeZoneInfo.Local);
                if(localTime >= DateTime.Today)
                    return localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

                return localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string UtcDateTimeToLocalShortTimePattern(DateTime value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
                return localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern ?? "");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        /// <summary>
        /// ToShortTimeString uses the same current-culture ShortTimePattern as
        /// UtcDateTimeToLocalShortTimePattern.
        /// </summary>
        public static string UtcDateTimeOffsetToLocalShortTimePattern(DateTimeOffset value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value.UtcDateTime, TimeZoneInfo.Local);
                return localTime.ToShortTimeString();
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string UtcDateTimeToLocalDateCommaTimePattern(DateTime value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
                // Builds one custom format from both patterns with a literal comma and space
                // between them, e.g. "M/d/yyyy, h:mm tt" under en-US.
                return localTime.ToString(
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern+", "+
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string UtcDateTimeToLocalDateAtTimePattern(DateTime value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
                var localTimeDate=localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                var localTimeTime= localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                // Joining after formatting keeps " at " out of the format string, where the letter
                // t would be read as an AM/PM specifier.
                return localTimeDate+" at "+localTimeTime;
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string DateTimeToLocalShortTimePattern(DateTime value)
        {
            try
            {
                return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern ?? "");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string UtcDateTimeToLocalShortDatePattern(DateTime value)
        {
            try
            {
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
                return localTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string DateTimeToLocalShortDatePattern(DateTime value)
        {
            try
            {
                return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string DateTimeToLocalDayOfWeek(DateTime value)
        {
            try
            {
                // "dddd" gives the full day name in the current culture, unlike DayOfWeek.ToString
                // in FormatCallDate, which always gives the English enum name.
                return value.ToString("dddd");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string DateTimeToMonthYearTitle(DateTime value)
        {
            try
            {
                // YearMonthPattern is culture-specific, for example "MMMM yyyy" under en-US.
                return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern??"");
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); return string.Empty; }
        }

        public static string FormatConversationDate(DateTime dt)
        {
            // DateTime.Today is local midnight and DateTime comparison ignores Kind, so dt must
            // already be local; anything from midnight on counts as today.
            if (dt >= DateTime.Today)
                return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

            return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern); //don't add time
        }

        public static string FormatCallDate(DateTime dt)
        {
            // Three bands: from today's midnight on, the short time; less than 8 days before now,
            // the weekday; older, the short date.
            if (dt >= DateTime.Today)
                return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

            var diff = DateTime.Now - dt;
            // Example: if now is Wednesday 10:00 and dt is last Wednesday 12:00, the diff is about
            // 6.9 days and "Wednesday" is returned; at 8.0 days or more the short date is used.
            if (diff.TotalDays < 8)//to ensure we don't get confused between same weekdays from different weeks 
                return dt.DayOfWeek.ToString();

            return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern); //don't add time
        }

        public static string FormatNotificationDate(DateTime notificationDateTime)
        {
            // Subtracts from DateTime.Now, so the argument must be local time; a future value
            // gives a negative span, which lands in the seconds branch.
            var timeSpan = DateTime.Now - notificationDateTime;

            // N0 rounds to whole numbers, so 59.5 seconds misses this branch and shows as "1
            // minutes ago" from 0.99 minutes.
            if (timeSpan <= TimeSpan.FromSeconds(59))
                return string.Format("{0:N0} seconds ago", timeSpan.TotalSeconds);

            if (timeSpan <= TimeSpan.FromMinutes(59))
                return string.Format("{0:N0} minutes ago", timeSpan.TotalMinutes);

            // Exactly 24 hours matches here first, giving "24 hours ago" rather than "Yesterday";
            // 100 minutes is 1.67 hours and shows as "2 hours ago".
            if (timeSpan > TimeSpan.FromMinutes(59) && timeSpan <= TimeSpan.FromHours(24))
                return string.Format("{0:N0} hours ago", timeSpan.TotalHours);

            if (timeSpan >= TimeSpan.FromHours(24) && timeSpan <= TimeSpan.FromHours(48))
                return "Yesterday";

            // 168 hours equals 7 days, so exactly one week is caught here as "7 days ago" before
            // the weeks branch is checked.
            if (timeSpan >= TimeSpan.FromHours(48) && timeSpan <= TimeSpan.FromHours(168))
                return string.Format("{0:N0} days ago", timeSpan.TotalDays);

            if (timeSpan >= TimeSpan.FromDays(7) && timeSpan <= TimeSpan.FromDays(7 * 4))
                return string.Format("{0:N0} weeks ago", timeSpan.TotalDays / 7);

            // Months are counted as 28 days: 60 days gives 2.14 and shows "2 months ago".
            if (timeSpan >= TimeSpan.FromDays(7 * 4) && timeSpan <= TimeSpan.FromDays(365))
                return string.Format("{0:N0} months ago", timeSpan.TotalDays / 28);

            // Only spans longer than 365 days reach this point.
            return string.Empty;
        }
    }
}
