using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// True when the bound string has text; bound to IsVisible, a part with nothing to show
    /// (no button text, no icon id, no description) is hidden.
    /// </summary>
    public class StringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// True when the bound string has text other than white space; a send button bound through it
    /// is enabled only once something was typed.
    /// </summary>
    public class StringIsNullOrWhitespaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Bound to IsVisible of a label that only makes sense with text (a tab name, a thread
    /// subject): an empty string hides it, any text shows it.
    /// </summary>
    public class EmptyStringTrueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
