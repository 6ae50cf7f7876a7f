/*
 * Converts a UTC DateTime to local time, formatted as the culture's short date plus a 12-hour time
 * with AM/PM.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class UtcToLocalDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local);
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";
            return dt.ToString(dateFormat);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An Unspecified-kind DateTime is treated as local clock time before conversion to
            // UTC.
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
