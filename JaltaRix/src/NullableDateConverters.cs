/*
 * Turns a bound value into a bool telling whether a date is present, for XAML bindings; each
 * converter works one way only, since ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// True when a nullable DateTimeOffset is set.
    /// </summary>
    public class NullableDateTimeOffsetHasValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed DateTimeOffset unboxes to a set value; null or any other type, such as a
            // boxed DateTime, gives null and so false.
            return (value as DateTimeOffset?).HasValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// True when a nullable DateTime is set.
    /// </summary>
    public class NullableDateTimeHasValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same test for DateTime: a boxed DateTimeOffset here gives false.
            return (value as DateTime?).HasValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The inverse of NullableDateHasValueConverter: true when no date is set.
    /// </summary>
    public class NullableDateHasValueInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Either date type counts as set, so null or any other value, including a date string,
            // gives true.
            return !(value is DateTimeOffset || value is DateTime);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
