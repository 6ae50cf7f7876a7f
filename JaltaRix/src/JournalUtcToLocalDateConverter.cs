/*
 * Formats a UTC journal timestamp for a list: time only when the local date is today, otherwise
 * the culture's short date.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class JournalUtcToLocalDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dateFormat;

            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local);

            // The comparison uses the local calendar date after conversion. An entry made late
            // yesterday in UTC can therefore count as today locally, or the reverse.
            if (dt.Date == DateTime.Today)
            {
                dateFormat = "h:mm tt";
            }
            else
            {
                // The ?? guards against a null short date pattern.
                dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";
            }
            return dt.ToString(dateFormat);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
