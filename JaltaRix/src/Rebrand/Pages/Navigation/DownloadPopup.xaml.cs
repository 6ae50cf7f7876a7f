/*
 * Offers one file download in a popup. The constructors store the toast text, URL and file name,
 * then set the label text, either from the call type or as fixed generic text. Tapping the
 * download button passes those stored values to DownloadHelper. The popup then closes whether the
 * download succeeds or fails.
 */
using System;
using JaltaRix.Controls.Pages;
using JaltaRix.Helpers;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Navigation
{
    public partial class DownloadPopup : BasePopupPage
    {
        private string ToastText { get; set; }

        private string Url { get; set; }

        private string FileName { get; set; }

        public DownloadPopup(CallType callType, string toastText, string url, string fileName = "")
        {
            InitializeComponent();

            ToastText = toastText;

            Url = url;

            FileName = fileName;

            SetDownloadText(callType);
        }

        public DownloadPopup(string toastText, string url, string fileName = "")
        {
            InitializeComponent();

            ToastText = toastText;

            Url = url;

            FileName = fileName;

            lblDownloadText.Text = "Download file.";
        }

        /// <summary>
        /// The label is set on the main thread. Only AudioInbound and the two video types change
        /// the label; any other call type leaves its text as it was.
        /// </summary>
        private void SetDownloadText(CallType type)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (type)
                {
                    case CallType.AudioInbound:
                        lblDownloadText.Text = AppResources.DownloadRecordingPhoneCallText;
                        break;

                    case CallType.VideoInbound:
                    case CallType.VideoOutbound:
                        lblDownloadText.Text = AppResources.DownloadRecordingVideoCallText;
                        break;
                }
            });
        }

        private async void ClosePopupClicked()
        {
            await ClosePopup();
        }

        private async void btnDownload_Clicked(object sender, EventArgs e)
        {
            try
            {
                await DownloadHelper.AttemptFileDownloadAsync(ToastText, Url, FileName);
            }
            catch (Exception ex)
            {
                // The exception is reported in the background and a three-second toast is shown,
                // so it does not escape the async void handler.
                RaygunHelper.SendInBackground(ex);
                await ToastBar.ShowAsync("Something went wrong.", 3000, true, true, "");
            }

            // Runs after success and after a caught failure alike.
            await ClosePopup();
        }
    }
}
