/*
 * Shows an attachment image in a popup and lets the user close it, retry a failed load or download
 * the file. Each constructor copies the URL, file name, item ID and, except for journal
 * attachments, thread ID from one of several message, case, journal or library models into fields.
 * OnAppearing points the cached image at the URL, a load error swaps in a tap-to-retry layout, and
 * a retry reloads only when connectivity reports internet access. A completed image download with
 * a thread ID is logged through the attachment API in the background, and the options sheet passes
 * the same fields to DownloadHelper.
 */
using Acr.UserDialogs;
using FFImageLoading;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.Messaging;
using ALRITRA.Core.Models.Case;
using ALRITRA.Core.Models.Journal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentViewerPage : PopupPage
    {
        /// <summary>
        /// Assigned only in the constructors, and read again by OnAppearing, the retry handler and
        /// the download option.
        /// </summary>
        private readonly string _attachmentUrl;

        private string _attachmentFileName;
        /// <summary>
        /// Both IDs are sent to DownloadHelper, and the item ID goes into the download-success log
        /// request.
        /// </summary>
        private int? _attachmentItemID;
        /// <summary>
        /// Stays null for journal attachments, which turns off the success logging in
        /// PreviewImage_DownloadProgress.
        /// </summary>
        private int? _attachmentThreadID;

        /// <summary>
        /// If InitializeComponent throws, the exception goes to RaygunHelper and the page is still
        /// built, but with its fields unset.
        /// </summary>
        public AttachmentViewerPage(ViewMessagePageListViewModel threadItem, string attachmentUrl)
        {
            try
            {
                InitializeComponent();

                _attachmentUrl = attachmentUrl;
                _attachmentFileName = threadItem.FileName;
                _attachmentItemID = threadItem.ItemID;
                _attachmentThreadID = threadItem.ThreadID;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Journal attachments carry no thread ID here, so downloads are passed a null thread ID
        /// and completed previews are not logged.
        /// </summary>
        public AttachmentViewerPage(JournalAttachment journalAttachment, string attachmentUrl)
        {
            try
            {
                InitializeComponent();

                _attachmentUrl = attachmentUrl;
                _attachmentFileName = journalAttachment.FileName;
                _attachmentItemID = journalAttachment.ItemID;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public AttachmentViewerPage(CaseAttachment caseAttachment, string attachmentUrl)
        {
            try
            {
                InitializeComponent();

                _attachmentUrl = attachmentUrl;
                _attachmentFileName = caseAttachment.FileName;
                _attachmentItemID = caseAttachment.ItemID;
                _attachmentThreadID = caseAttachment.ThreadID;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public AttachmentViewerPage(
            Rebrand.ViewModels.Features.Communication.Messaging.AttachmentLibraryCollectionViewModel caseAttachment,
            string attachmentUrl)
        {
            try
            {
                InitializeComponent();

                _attachmentUrl = attachmentUrl;
                _attachmentFileName = caseAttachment.FileName;
                _attachmentItemID = caseAttachment.ItemID;
                _attachmentThreadID = caseAttachment.ThreadID;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public AttachmentViewerPage(
            Rebrand.ViewModels.Features.Communication.Messaging.ChatPageCollectionViewModel threadItem,
            string attachmentUrl)
        {
            try
            {
                InitializeComponent();

                _attachmentUrl = attachmentUrl;
                _attachmentFileName = threadItem.FileName;
                _attachmentItemID = threadItem.ItemID;
                _attachmentThreadID = threadItem.ThreadID;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // The string converts implicitly to an ImageSource, so the preview starts loading
                // as soon as the popup appears.
                PreviewImage.Source = _attachmentUrl;

                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Stops any pending image load before the source is cleared and the popup is
                // removed with animation.
                PreviewImage.Cancel();
                PreviewImage.Source = string.Empty;

                await PopupNavigation.Instance?.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void LoadTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();

                // The image is revealed and reloaded only when online. Otherwise the tap-to-load
                // layout stays visible so the user can tap again.
                if (connectivity.HasInternetAccess())
                {
                    TapToLoadLayout.IsVisible = false;
                    PreviewImage.IsVisible = true;

                    // Falls back to an empty string when no URL was supplied.
                    PreviewImage.Source = _attachmentUrl ?? string.Empty;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                                                        "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PreviewImage_Error(object sender,
                                        FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs e)
        {
            try
            {
                // The UI changes are posted to the main thread, because this handler does not
                // control which thread raises the error event.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PreviewImage.IsVisible = false;
                    TapToLoadLayout.IsVisible = true;
                    // Reuses the tap-to-load layout as the retry control, so the next tap goes
                    // through LoadTapGestureRecognizer_Tapped.
                    TapToLoadLabel.Text = "Error loading preview. Tap to try again.";
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OptionsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The option label names the Files app on iOS and is generic on other platforms.
                string downloadText = Device.RuntimePlatform == Device.iOS
                    ? "Download to Files"
                    : "Download";

                var config = new ActionSheetConfig()
                             .SetCancel("Cancel")
                             .Add(downloadText, async () =>
                             {
                                 // The lambda reads the fields when the option is chosen, not when
                                 // the sheet is built.
                                 await AttemptDownloadAsync(_attachmentUrl, _attachmentFileName, _attachmentItemID,
                                                            _attachmentThreadID);
                             });

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This page never passes isFromLibrary, so DownloadHelper always receives null for it from
        /// here. Any exception is reported and swallowed, so the action-sheet callback does not
        /// throw.
        /// </summary>
        private static async Task AttemptDownloadAsync(
            string url,
            string fileName,
            int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null)
        {
            try
            {
                await DownloadHelper.AttemptAttachmentDownloadAsync($"Downloading \"{fileName}\".", url,
                                                                    fileName, attachmentItemID, attachmentThreadID,
                                                                    isFromLibrary);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void PreviewImage_DownloadProgress(object sender,
                                                         FFImageLoading.Forms.CachedImageEvents.DownloadProgressEventArgs
                                                             e)
        {
            try
            {
                // Logs only once the whole image has arrived. For example, 2048 of 2048 bytes
                // passes, 1024 of 2048 does not, and 0 of 0 is excluded by the positive checks.
                if (_attachmentThreadID != null
                    && e.DownloadProgress.Current == e.DownloadProgress.Total
                    && e.DownloadProgress.Current > 0
                    && e.DownloadProgress.Total > 0)
                {
                    var attService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();
                    // The flag is fixed to false here, whatever model the page was built from.
                    var request = new ALRITRA.Core.DTOs.Messaging.Requests.LogAttachmentDownloadSuccessfulRequest
                    {
                        AttachmentItemID = _attachmentItemID.Value,
                        AttachmentThreadID = _attachmentThreadID.Value,
                        IsFromLibrary = false
                    };

                    // Runs the logging call in the background so the progress handler does not
                    // wait on the network.
                    BackgroundTaskHelper
                        .TryRun(async () => await attService.LogSuccessfulAttachmentRequestAsync(request));

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Sets the fully downloaded source as the loading placeholder, marshalled
                        // to the main thread like the other image updates in this class.
                        PreviewImage.LoadingPlaceholder = PreviewImage.Source;
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
