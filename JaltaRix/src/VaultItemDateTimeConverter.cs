/*
 * Produces an "Added" label for an item from a UTC DateTime converted to local time, with the
 * culture's short date and a 12-hour time.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JaltaRix.ViewModels.Communication.Messaging;

namespace JaltaRix
{
    public class VaultItemDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed DateTime whose Kind is not Local, or this throws.
            var dt = TimeZoneInfo.ConvertTimeFromUtc((DateTime)value, TimeZoneInfo.Local);
            var dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + ", h:mm tt";
            return $"Added {dt.ToString(dateFormat)}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reads the DateTime as local time and returns UTC.
            return TimeZoneInfo.ConvertTimeToUtc((DateTime)value, TimeZoneInfo.Local);
        }
    }
}
