/*
 * Starts a platform download through the registered IBackgroundDownloadService and tells the user
 * whether it began. Both methods follow the same path. They pick the service call by runtime
 * platform, show an alert when the service declines the request, and otherwise show a start notice
 * whose style depends on AppSettings.UseNewBranding. They then return whether the request was
 * accepted. Any exception is reported through RaygunHelper and turned into a false result instead
 * of propagating.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml.Components;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Helpers
{
    public static class DownloadHelper
    {
        /// <summary>
        /// This attachment variant passes the optional item, thread and library identifiers to the
        /// service unchanged, so null values reach it as null.
        /// </summary>
        public static async Task<bool> AttemptAttachmentDownloadAsync(string toastText, string url, string fileName = "", int? itemID = null, int? threadID = null, bool? isFromLibrary = null)
        {
            try
            {
                bool requestAccepted = false;

                // On any platform other than iOS and Android no case matches, requestAccepted
                // stays false and the user sees the wait alert.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        requestAccepted = DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadAttachment(url, fileName, itemID, threadID, isFromLibrary);
                        break;
                    case Device.Android:
                        requestAccepted = await DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadAttachmentAsync(url, fileName, itemID, threadID, isFromLibrary);
                        break;
                }

                // A false result from the service is treated as another download still running.
                if (!requestAccepted)
                    await UserDialogs.Instance.AlertAsync("Please wait for the current download to complete.");
                else
                {
                    // With new branding the toastText argument is not used; the toast bar gets an
                    // empty message and the NavigateToFilesApp string.
                    if (Data.AppSettings.UseNewBranding)
                        await DownloadToastBar.ShowDownloadStartedAsync("", "NavigateToFilesApp");
                    else
                    {
                        ToastConfig configuration = new ToastConfig(toastText)
                        {
                            BackgroundColor = System.Drawing.Color.FromArgb(209, 237, 227),
                            MessageTextColor = System.Drawing.Color.FromArgb(30, 30, 30),
                            Position = ToastPosition.Bottom,
                            Duration = TimeSpan.FromSeconds(3)
                        };

                        UserDialogs.Instance.Toast(configuration);
                    }
                }

                return requestAccepted;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        /// <summary>
        /// Same flow as the attachment variant, but for a plain URL with no item or thread context.
        /// </summary>
        public static async Task<bool> AttemptFileDownloadAsync(string toastText, string url, string fileName = "")
        {
            try
            {
                bool requestAccepted = false;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        requestAccepted = DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadFileFromUrl(url, fileName);
                        break;
                    case Device.Android:
                        requestAccepted = await DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadFileFromUrlAsync(url, fileName);
                        break;
                }

                if (!requestAccepted)
                    await UserDialogs.Instance.AlertAsync("Please wait for the current download to complete.");
                else
                {
                    if (Data.AppSettings.UseNewBranding)
                        await DownloadToastBar.ShowDownloadStartedAsync("", "NavigateToFilesApp");
                    else
                    {
                        ToastConfig configuration = new ToastConfig(toastText)
                        {
                            BackgroundColor = System.Drawing.Color.FromArgb(209, 237, 227),
                            MessageTextColor = System.Drawing.Color.FromArgb(30, 30, 30),
                            Position = ToastPosition.Bottom,
                            Duration = TimeSpan.FromSeconds(3)
                        };

                        UserDialogs.Instance.Toast(configuration);
                    }
                }

                return requestAccepted;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }
    }
}
