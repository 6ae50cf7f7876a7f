// Stands in for the TimeZoneNames package, which no registry here serves.
// Written from CalendarModels, which shows the standard-time name of the app's time zone. The names come
// from the time zone data of this machine (TimeZoneInfo, in the culture .NET uses for them here).
using System;

namespace TimeZoneNames
{
    public static class TZNames
    {
        public static TimeZoneValues GetNamesForTimeZone(string timeZoneId, string languageCode)
        {
            TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            return new TimeZoneValues { Standard = zone.StandardName };
        }
    }

    public class TimeZoneValues
    {
        public string Standard { get; set; }
    }
}
