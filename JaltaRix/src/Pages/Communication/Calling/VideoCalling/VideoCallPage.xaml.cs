using System;
using System.Threading.Tasks;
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
    public partial class VideoCallPage : BaseContentPage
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
            _callManager.StartVideoCall(new VideoCallPageUIManager(this, StatusLabel, CallTimerLabel, RemoteVideoOffLabel,
                LeavePage, SetLocalVideoEnabled, SetAudioMutedButtonState));
        }

        private void SetLocalVideoEnabled(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() => VideoButton.Text = enabled ? "Video off" : "Video on");
        }

        private void SetAudioMutedButtonState(bool muted)
        {
            Device.BeginInvokeOnMainThread(() => MuteButton.Text = muted ? "Unmute" : "Mute");
        }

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

        /// <summary>
        /// Back to the page the call was opened from; a call page shown as the main page opens the
        /// conversations list.
        /// </summary>
        private Task LeavePage()
        {
            if (Navigation.NavigationStack.Count > 1)
                return Navigation.PopAsync();

            _mainNavigationService.Flyout_NavToMessages();
            return Task.CompletedTask;
        }
    }
}
