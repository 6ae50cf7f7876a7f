// Stands in for Xamarin.FFImageLoading.Forms, which no registry here serves.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>Turns a string into an image source: an absolute http(s) or data: address loads from there,
    /// anything else names a file.</summary>
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && !uri.IsFile)
            {
                return ImageSource.FromUri(uri);
            }

            return ImageSource.FromFile(value);
        }
    }
}
