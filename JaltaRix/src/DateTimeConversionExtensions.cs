using System;

namespace JaltaRix
{
    /// <summary>
    /// Moves a time between the device's local zone and UTC. The API sends and takes UTC times
    /// whose Kind is not set, so the value is read as the zone it is said to come from.
    /// </summary>
    public static class DateTimeConversionExtensions
    {
        public static DateTime ConvertToUTCFromLocalTime(this DateTime localTime)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(localTime, DateTimeKind.Unspecified), TimeZoneInfo.Local);
        }

        public static DateTime ConvertToLocalTimeFromUTC(this DateTime utcTime)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), TimeZoneInfo.Local);
        }
    }
}
