using System;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.Managers.Communication;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    /// <summary>
    /// The video call screen of the older layout: it starts the call the manager holds when it
    /// first appears and shows what the manager reports (waiting room, timer, media state, errors).
    /// When the call ends or fails it leaves the page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCallPage : BaseContentPage, IVideoCallUIManager
    {
        private readonly VideoCallManager _callManager;
        private bool _callStarted;

        public VideoCallPage(VideoCallManager callManager) : base(false, true)
        {
            InitializeComponent();
            _callManager = callManager;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page comes back into view after a popup closes; the call starts only once.
            if (_callStarted || _callManager == null)
                return;

            _callStarted = true;
            _callManager.StartVideoCall(this);
        }

        #region IVideoCallUIManager

        public void OnCreateRoomError(CreateRoomError error, string errorMessage)
        {
            _ = ExitAndShowError("Call Failed", errorMessage);
        }

        public void OnJoinRoomError(JoinRoomError error, string errorMessage)
        {
            _ = ExitAndShowError("Call Failed", errorMessage);
        }

        public void SetWaitingRoomStarted()
        {
            SetStatus("Waiting for your co-parent to join...");
        }

        public async Task OnWaitingRoomTimedOut()
        {
            await ExitAndShowError("No Answer", "Your co-parent did not join the call.");
        }

        public async Task OnWaitingRoomDeclined()
        {
            await ExitAndShowError("Call Declined", "Your co-parent declined the call.");
        }

        public void OnCallLengthTimerUpdate(string text)
        {
            Device.BeginInvokeOnMainThread(() => CallTimerLabel.Text = text);
        }

        public void OnCallBalanceWarning()
        {
            Device.BeginInvokeOnMainThread(async () =>
                await DisplayAlert("Calling Minutes", "Your calling minutes are almost used up.", "OK"));
        }

        public void OnMidcallState()
        {
            SetStatus("Connected");
        }

        public void OnUpstreamFailed()
        {
            SetStatus("Your video could not be sent.");
        }

        public void OnDownstreamFailed()
        {
            SetStatus("Your co-parent's video could not be received.");
        }

        public async Task ExitAndShowError(string errorTitle, string errorMessage)
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await DisplayAlert(errorTitle, errorMessage, "OK");
                LeavePage();
            });
        }

        public async Task OnCompleteCall_Async()
        {
            await Device.InvokeOnMainThreadAsync(LeavePage);
        }

        public void SetLocalVideoEnabled(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() => VideoButton.Text = enabled ? "Video off" : "Video on");
        }

        public void SetRemoteVideoEnabled(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() => RemoteVideoOffLabel.IsVisible = !enabled);
        }

        public void SetAudioMutedButtonState(bool muted)
        {
            Device.BeginInvokeOnMainThread(() => MuteButton.Text = muted ? "Unmute" : "Mute");
        }

        #endregion

        #region Buttons

        private void MuteButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                _callManager.ToggleAudioMute();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VideoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await _callManager.ToggleVideoMuteAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FlipCameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                _callManager.FlipCameraInput();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EndCallButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                EndCallButton.IsEnabled = false;
                await _callManager.EndCall_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        private void SetStatus(string text)
        {
            Device.BeginInvokeOnMainThread(() => StatusLabel.Text = text);
        }

        /// <summary>
        /// Back to the page the call was opened from; a call page shown as the main page opens the
        /// conversations list.
        /// </summary>
        private void LeavePage()
        {
            if (Navigation.NavigationStack.Count > 1)
            {
                _ = Navigation.PopAsync();
                return;
            }

            _mainNavigationService.Flyout_NavToMessages();
        }
    }
}
