/*
 * Formats a duration in seconds as a clock string that widens as the value grows. The static
 * FormatSeconds does the work and can be called directly.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    public class SecondsFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed float; a double or int throws.
            return FormatSeconds((float)value);
        }

        public static string FormatSeconds(float seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(seconds);
            // 3599 is 59:59. For example, 3725 gives "1:02:05", 754 (above 599) gives "12:34", and
            // 75 gives "1:15". The h specifier is the hours component only, so 90000 seconds shows
            // as "1:00:00".
            if (seconds > 59 * 60 + 59)
            {
                return span.ToString(@"h\:mm\:ss");
            }
            else if (seconds > 9 * 60 + 59)
            {
                return span.ToString(@"mm\:ss");
            }
            else
            {
                return span.ToString(@"m\:ss");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
