using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Shows a badge only for a count above zero; the count may be bound as a number or as text.
    /// </summary>
    public class BadgeVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            return int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int count) && count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
