using System;
using System.Globalization;
using System.IO;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Same extension mapping as VaultItemIconConverter, but it returns SVG resource names. Keep
    /// the two extension lists in step so both icon styles agree.
    /// </summary>
    public class VaultItemSVGIconConverter : IValueConverter
    {
        /// <summary>
        /// A value that is neither null nor a VaultItem throws InvalidCastException at the cast
        /// below.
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
        /// A file named "clip.MOV" gives ".MOV", which matches the film icon with any casing. A
        /// name with no extension falls through to the generic file icon.
        /// </summary>
        public static string GetIconForFileName(string fileName)
        {
            // Gets file extension from the passed string
            var filenameExtension = Path.GetExtension(fileName);

            // Maps typical document formats (e.g. .pdf) to a SVG (scalable), local resource
            if (filenameExtension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return "icons-fa-dark-gradient-pdf.svg";
            }

            // Maps typical photo formats to a SVG (scalable), local resource
            if (filenameExtension.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".bmp", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".png", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                return "icons-fa-dark-gradient-image-light.svg";
            }

            // Maps typical video formats to a SVG (scalable), local resource
            if (filenameExtension.Equals(".mp4", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".m4a", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".mov", StringComparison.OrdinalIgnoreCase) ||
                filenameExtension.Equals(".wmv", StringComparison.OrdinalIgnoreCase))
            {
                return "icons-fa-dark-gradient-film.svg";
            }

            // Maps any other file type not already checked to a SVG (scalable), local resource
            return "icons-fa-dark-gradient-file.svg";
        }
    }
}
