using System;

namespace ALRITRA.Core.ThirdParty.Apple
{
    public class AppleDateTime
    {
        /// <summary>
        /// Returns null for null or empty input. Text DateTime.Parse cannot read throws
        /// FormatException, and parsing follows the current culture.
        /// </summary>
        public static Nullable<DateTime> ParseAppleDateTime(string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            var strValue = value.Replace(" Etc/GMT", ""); // Hack, DateTime.Parse can't except "Etc", even Coordinated Universal Time is not equal to "Etc/GMT", that "Etc/GMT" merely a timezone identifier right there
            // SpecifyKind only labels the value as UTC without shifting it, so "yyyy-MM-dd
            // HH:mm:ss Etc/GMT" keeps its clock time.
            return DateTime.SpecifyKind(DateTime.Parse(strValue), DateTimeKind.Utc);
        }
    }
}
