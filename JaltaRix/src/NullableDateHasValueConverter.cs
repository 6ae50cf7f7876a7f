/*
 * Binding converter that yields true only when the bound value is a non-null DateTimeOffset, and
 * false for null or any other type; ConvertBack is not supported.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace JaltaRix
{
    public class NullableDateHasValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The as-cast gives null for other types, such as DateTime, so they return false
                // instead of throwing.
                var val = value as DateTimeOffset?;
                if (!val.HasValue)
                {
                    return false;
                }

                return val.HasValue;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
