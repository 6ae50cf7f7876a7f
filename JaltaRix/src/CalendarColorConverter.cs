using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Turns a calendar entry's colour, stored as a hex string ("#68C4A4"), into a Color; no colour
    /// gives the theme's default.
    /// </summary>
    public class CalendarColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                return color;
            }

            var hex = value as string;
            return string.IsNullOrWhiteSpace(hex) ? Color.Default : Color.FromHex(hex);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? color.ToHex() : null;
        }
    }
}
