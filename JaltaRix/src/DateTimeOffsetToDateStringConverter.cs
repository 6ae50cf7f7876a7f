using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Shows the date of a DateTimeOffset as it was stored (no time zone change), e.g.
    /// "March 4, 2023"; empty for no date.
    /// </summary>
    public class DateTimeOffsetToDateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = value as DateTimeOffset?;
            return date.HasValue ? date.Value.ToString("MMMM d, yyyy", CultureInfo.CurrentCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows the date of a DateTimeOffset in the phone's local time, e.g. "March 4, 2023"; empty
    /// for no date.
    /// </summary>
    public class DateTimeOffsetToLocalDateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = value as DateTimeOffset?;
            return date.HasValue ? date.Value.ToLocalTime().ToString("MMMM d, yyyy", CultureInfo.CurrentCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
