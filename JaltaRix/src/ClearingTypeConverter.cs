using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// True for an express (instant) transfer, whose row shows the lightning icon; the clearing
    /// type is read by its name (Express, EXPRESS, ExpressPay), anything else is standard.
    /// </summary>
    public class ClearingTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var clearingType = value?.ToString();
            return clearingType != null && clearingType.StartsWith("Express", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
