using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Interfaces;
using PrideTor.v3;
using JaltaRix.Data;
using JaltaRix.Managers;
using ALRITRA.Core.Extensions;
using Xamarin.Forms;

namespace JaltaRix
{
    public static class AttachmentHelper
    {
        /// <summary>
        /// Expects the extension with its leading dot, as Path.GetExtension returns it. Null throws
        /// at ToLower. ".JPG" passes after lower-casing.
        /// </summary>
        public static bool IsImageFormat(string extension)
        {
            extension = extension.ToLower();
            if (string.Equals(extension, ".jpg") || string.Equals(extension, ".jpeg") || string.Equals(extension, ".png") || string.Equals(extension, ".gif"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false whenever no forbidden-character list is loaded. A filename is accepted
        /// only when a non-blank list exists and IsLegalFilename passes.
        /// </summary>
        public static async Task<bool> IsFilenameValid(string filename)
        {
            // Loads forbidden characters from app config into the forbiddenCharacters variable
            string forbiddenCharacters = string.Empty;
            // The config value is read only when the manager's check returns true. Otherwise
            // forbiddenCharacters stays empty, which makes the result false.
            if (await Startup.ServiceProvider.GetService<AzureAppConfigManager>().GetFilenameForbiddenCharactersEmptyCheck())
                forbiddenCharacters = AzureAppConfigData.FilenameForbiddenCharacters;

            // Checks for null or empty here allows blacklisting to be disabled without modifying logic normally used for blacklisting
            // IsLegalFilename will check the forbiddenCharacters (blacklisted characters) against the given filename using a regular expression and returns a bool
            // Given filename that fails regular experesion check will return false
            return !string.IsNullOrWhiteSpace(forbiddenCharacters) && filename.IsLegalFilename(forbiddenCharacters);
        }

        /// <summary>
        /// Same pattern as IsFilenameValid, applied to the extension part of the name.
        /// </summary>
        public static async Task<bool> IsExtensionValid(string filename)
        {
            // Loads forbidden extensions from app config into the forbiddenExtensions variable
            string forbiddenExtensions = string.Empty;
            // Without a loaded list, forbiddenExtensions stays empty and every filename is
            // rejected.
            if (await Startup.ServiceProvider.GetService<AzureAppConfigManager>().GetFileForbiddenExtensionsEmptyCheck())
                forbiddenExtensions = AzureAppConfigData.ForbiddenFileExtensions;

            // Gets file extension from the supplied filename and checks it if against the list of forbidden extensions
            if (!string.IsNullOrEmpty(filename))
            {
                // "photo.tar.gz" yields only ".gz", so only the last suffix is checked against the
                // list.
                var fileExtension = Path.GetExtension(filename);

                // Checks for null or empty here allows blacklisting to be disabled without modifying logic normally used for blacklisting
                // IsLegalFileExtension will check the forbiddenExtensions (blacklisted extensions) against the supplied fileExtension using a regular expression and returns a bool
                // Given filename that fails regular experesion check for it's extension will return false
                return !string.IsNullOrWhiteSpace(forbiddenExtensions) && fileExtension.IsLegalFileExtension(forbiddenExtensions);
            }

            // Returns as false if the given filename is not valid
            return false;
        }

        /// <summary>
        /// A tapped attachment row of a conversation: asks to view it, then fetches a fresh SAS
        /// URL for it and hands that to the platform downloader. Attachments whose blob is gone
        /// only get the expiry notice.
        /// </summary>
        public static async Task HandleAttachmentAsync(ThreadItem threadItem)
        {
            if (threadItem.IsBlobDeleted)
            {
                await UserDialogs.Instance.AlertAsync("Attachments uploaded before August 2016 are unavailable.", "Attachment Expired", "OK");
                return;
            }

            if (!await UserDialogs.Instance.ConfirmAsync($"View attachment {threadItem.FileName}?", "View Attachment", "View", "Cancel"))
            {
                return;
            }

            if (!DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                await UserDialogs.Instance.AlertAsync("Please connect to the internet and try again.", "No Internet Connection", "OK");
                return;
            }

            var resp = await RestHelper.GetSasUrl(threadItem.ItemID, AppSettings.AuthToken);
            await DependencyService.Get<IAttachmentDownloader>().DownloadFileFromUrl(resp.Data);
        }
    }
}
