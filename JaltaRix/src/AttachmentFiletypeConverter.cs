/*
 * Maps a file extension to a one-character glyph string for an attachment, with one glyph each for
 * image, video and zip extensions and a fallback for every other value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JaltaRix.ViewModels.Communication.Messaging;
using JaltaRix.Data;

namespace JaltaRix
{
    public class AttachmentFiletypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fileExt = (string)value;

            // Matching is exact and ignores case, so the value must include the leading dot:
            // ".JPG" matches here, but "jpg" falls through to the fallback. The value must also be
            // a non-null string.
            if (fileExt.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                fileExt.Equals(".jpg", StringComparison.OrdinalIgnoreCase) ||
                fileExt.Equals(".jpeg", StringComparison.OrdinalIgnoreCase))
            {
                // image
                return "\uE251";
            }
            else if (fileExt.Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                // video
                return "\uE54D";
            }
            else if (fileExt.Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                // zip
                return "\uE2C7";
            }
            else
            {
                // Any unlisted extension, such as ".pdf", gets this glyph.
                return "\uE24D";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
