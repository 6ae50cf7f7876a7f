/*
 * Shows a UTC attachment timestamp as local time in an "Added on ... at ..." sentence, and
 * converts a local DateTime back to UTC.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class JournalAttachmentDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A DateTime whose Kind is Local makes ConvertTimeFromUtc throw.
            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local); 
            // The quotes make 'at' print literally, and h:mm tt forces a 12-hour clock in every
            // culture.
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " 'at' h:mm tt";
            return $"Added on {dt.ToString(dateFormat)}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
