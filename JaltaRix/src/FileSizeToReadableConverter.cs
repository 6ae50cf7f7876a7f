/*
 * Formats a file size with TPLocalVaultFileHelper.ReadableFileSize as a labelled fragment ending
 * in a comma and space.
 */
using System;
using Xamarin.Forms;
using System.Globalization;
using JaltaRix.Models.Vault.Helpers;

namespace JaltaRix
{
    public class FileSizeToReadableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed long; an int or null makes this throw.
            var size = (long)value;

            return $"Size: {TPLocalVaultFileHelper.ReadableFileSize(size)}, ";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
