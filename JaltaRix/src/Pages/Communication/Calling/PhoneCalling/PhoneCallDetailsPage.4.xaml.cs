/*
 * Handles three actions on the phone call details page: downloading a call recording, replying to
 * the call and restarting playback. Each method catches every exception and passes it to
 * SendInBackground, so exceptions do not escape these handlers.
 */
using System;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using System.Timers;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Custom;
using System.Threading.Tasks;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneCallDetailsPage :
    ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// Android awaits the service's async download with the file name, while iOS starts it
        /// synchronously from the URL alone, so there fileName only feeds the toast. On any other
        /// platform the flag stays false and the user sees the wait alert.
        /// </summary>
        private async Task DownloadRecording(string url, string fileName)
        {
            try
            {
                var recordingDownloaded = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    recordingDownloaded = await DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadFileFromUrlAsync(url, fileName);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    recordingDownloaded = DependencyService.Get<Interfaces.IBackgroundDownloadService>().StartDownloadFileFromUrl(url);
                }

                // A false result is treated as a download already in progress.
                if (recordingDownloaded)
                {
                    var downloadingThreadsToast = new ToastConfig($"Downloading \"{fileName}\".");
                    downloadingThreadsToast.BackgroundColor = System.Drawing.Color.FromArgb(209, 237, 227);
                    downloadingThreadsToast.MessageTextColor = System.Drawing.Color.FromArgb(30, 30, 30);
                    downloadingThreadsToast.Position = ToastPosition.Top;
                    downloadingThreadsToast.Duration = TimeSpan.FromSeconds(3);
                    UserDialogs.Instance.Toast(downloadingThreadsToast);
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync("Please wait for the current download to complete.");
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        /// <summary>
        /// A call tied to a message thread opens that thread; otherwise a new message page for the
        /// call's item ID is pushed modally.
        /// </summary>
        private async void ReplyButtonTapped(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Call.ThreadID != null)
                {
                    App.MainNavigationService.Flyout_NavToMessages(ViewModel.Call.ThreadID.Value);
                }
                else
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        // On Android an open modal turns the tap into a no-op, so repeated taps
                        // cannot stack a second new-message page.
                        if (Navigation.ModalStack?.Count >= 1)
                        {
                            return;
                        }
                    }

                    await Navigation.PushModalAsync(NavigationPageHelper.Create(new Messaging.NewMessagePage(ViewModel.Call.ItemID)));

                    // Runs only after the modal push completes, and closes any popups still shown
                    // over the page.
                    await PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private async void RestartPlayback(Object s, EventArgs e)
        {
            try
            {
                // Only the position is reset to zero; the playing or paused state is left as it
                // is.
                BackgroundPlayer.Position = new TimeSpan(0);
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

    }
}
