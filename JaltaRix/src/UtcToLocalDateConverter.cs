/*
 * Shows a UTC DateTime as its local calendar date in the culture's short date pattern; ConvertBack
 * reads a DateTime as local and returns UTC.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class UtcToLocalDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting before formatting matters, because near midnight the local date can
            // differ from the UTC date by one day.
            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local);
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";
            return dt.ToString(dateFormat);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
