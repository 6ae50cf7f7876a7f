using System;
using System.Globalization;
using System.IO;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Chooses a raster icon for a stored file from its name, for use in bindings. Only Convert is
    /// usable; ConvertBack throws.
    /// </summary>
    public class VaultItemIconConverter : IValueConverter
    {
        /// <summary>
        /// A non-null value that is not a VaultItem makes the cast throw InvalidCastException
        /// rather than return an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an empty string if value is null
            if (value == null)
            {
                return "";
            }

            // Checks for valid object type then call GetIconForFileName
            var vaultItem = (VaultItem)value;
            if (vaultItem == null)
            {
                return "";
            }

            return GetIconForFileName(vaultItem.Name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// fileName must not be null when it reaches here. Path.GetExtension returns the dot plus
        /// the suffix, so "Report.PDF" gives ".PDF", and the case-insensitive checks match it to
        /// the PDF icon.
        /// </summary>
        public static string GetIconForFileName(string fileName)
        {
            // Gets file extension from the passed string
            var filenameExtension = Path.GetExtension(fileName);

            // Maps typical document formats (e.g. .pdf) to a PNG (raster image), local resource
            if (filenameExtension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return "v_pdf.png";
            }

            // Maps typical photo formats to a PNG (raster image), local resource
            if (filenameExtension.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".bmp", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                return "v_image.png";
            }

            // Maps typical video formats to a PNG (raster image), local resource
            if (filenameExtension.Equals(".mp4", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".m4a", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".mov", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".wmv", StringComparison.OrdinalIgnoreCase))
            {
                return "v_video.png";
            }

            // Maps any other file type not already checked to a PNG (raster image), local resource
            return "v_file.png";
        }
    }
}
