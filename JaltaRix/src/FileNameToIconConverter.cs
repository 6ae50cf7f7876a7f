/*
 * Chooses an icon image file name from a file name's extension. Convert screens out null or empty
 * input and hands the rest to the public static GetIconForFileName, which can also be called
 * outside bindings.
 */
using System;
using Xamarin.Forms;
using System.Globalization;
using System.IO;

namespace JaltaRix
{
    public class FileNameToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fileName = (string)value;
            // Null or empty names give an empty string instead of an image name.
            if (fileName == null || string.IsNullOrEmpty(fileName))
            {
                return "";
            }

            return GetIconForFileName(fileName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static string GetIconForFileName(string fileName)
        {
            // GetExtension keeps the dot, so "report.PDF" gives ".PDF", which the case-insensitive
            // checks below treat as pdf. A name with no extension gives an empty string and ends
            // at the generic icon.
            var fileExt = Path.GetExtension(fileName);

            if (fileExt.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return "v_pdf.png";
            }
            else if (fileExt.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".bmp", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".jpeg", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                // Bitmap files share this icon with png and jpeg.
                return "v_image.png";
            }
            else if (fileExt.Equals(".mp4", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".m4a", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".mov", StringComparison.OrdinalIgnoreCase) ||
                     fileExt.Equals(".wmv", StringComparison.OrdinalIgnoreCase))
            {
                // The m4a extension is grouped with the video formats here.
                return "v_video.png";
            }
            else
            {
                // Anything unlisted, such as ".docx", gets the generic file icon.
                return "v_file.png";
            }
        }
    }
}
