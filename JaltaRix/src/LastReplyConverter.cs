/*
 * Produces a "Last reply on" label from a UTC DateTime converted to local time, using the
 * culture's short date and a 12-hour time.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class LastReplyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed DateTime whose Kind is not Local, or this throws.
            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local);
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";
            return $"Last reply on {dt.ToString(dateFormat)}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reads the DateTime as local time and returns its UTC equivalent.
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
