using System;
using System.Globalization;
using JaltaRix.Data;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Returns a remote thumbnail URL for a VaultItem, or an empty string when there is none. The
    /// binding then falls back to a local icon.
    /// </summary>
    public class VaultItemThumbnailConverter : IValueConverter
    {
        /// <summary>
        /// A non-VaultItem value throws at the cast instead of returning an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an empty string if value is null
            if (value == null)
            {
                return "";
            }

            // Checks for valid object type then builds the URL
            var vaultItem = (VaultItem)value;
            if (vaultItem == null)
            {
                return "";
            }

            // Uses AppSettings.BlobEndpoint to get custom endpoint or default; AND builds thumbnail URL
            return vaultItem.HasThumbnail ? 
                VaultItem.BuildThumbnailStorageUrl(AppSettings.BlobEndpoint, vaultItem.BlobName, 100, 100) : 
                ""; // Empty string wil display the default thumbnail for it's file type as a local asset
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
