/*
 * Hosts a single video call and serves as the call manager's UI callback target. The constructor
 * wraps the given VideoCallManager in a view model and builds a VideoCallPageUIManager from the
 * page's labels and three page methods. Most interface members forward straight to that helper.
 * OnAppearing starts the call and hands the page itself to the manager, so later call events come
 * back through those members. The tap handlers run view model commands and then redraw their own
 * button on the main thread from the publisher's resulting state.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Controls;
using Device = Xamarin.Forms.Device;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewVideoCallPage : BasePage, IVideoCallUIManager
    {
        /// <summary>
        /// Null when the page is built without a call manager; OnAppearing and the camera flip
        /// handler then return early.
        /// </summary>
        private readonly NewVideoCallViewModel _viewModel;
        private readonly VideoCallPageUIManager _callUIManager;
        /// <summary>
        /// Only ever goes from false to true, and it is set before StartVideoCall runs.
        /// </summary>
        private bool _callStarted;

        public NewVideoCallPage(VideoCallManager callManager) : base(false)
        {
            InitializeComponent();
            _viewModel = callManager == null ? null : new NewVideoCallViewModel(callManager);
            // What the call manager reports shows as on the older layout's call page.
            _callUIManager = new VideoCallPageUIManager(this, StatusLabel, CallTimerLabel, RemoteVideoOffLabel,
                HandleUserSignOut, SetLocalVideoEnabled, SetAudioMutedButtonState);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page comes back into view after a popup closes; the call starts only once.
            if (_callStarted || _viewModel == null)
                return;

            _callStarted = true;
            // The page is passed as the IVideoCallUIManager that the manager reports room errors,
            // waiting-room events, timer text and call completion to.
            _viewModel.CallManager.StartVideoCall(this);
        }

        #region IVideoCallUIManager

        /// <summary>
        /// These members only forward, so the on-screen behaviour for each event is decided inside
        /// VideoCallPageUIManager.
        /// </summary>
        public void OnCreateRoomError(CreateRoomError error, string errorMessage) => _callUIManager.OnCreateRoomError(error, errorMessage);
        public void OnJoinRoomError(JoinRoomError error, string errorMessage) => _callUIManager.OnJoinRoomError(error, errorMessage);
        public void SetWaitingRoomStarted() => _callUIManager.SetWaitingRoomStarted();
        public Task OnWaitingRoomTimedOut() => _callUIManager.OnWaitingRoomTimedOut();
        public Task OnWaitingRoomDeclined() => _callUIManager.OnWaitingRoomDeclined();
        public void OnCallLengthTimerUpdate(string text) => _callUIManager.OnCallLengthTimerUpdate(text);
        public void OnCallBalanceWarning() => _callUIManager.OnCallBalanceWarning();
        public void OnMidcallState() => _callUIManager.OnMidcallState();
        public void OnUpstreamFailed() => _callUIManager.OnUpstreamFailed();
        public void OnDownstreamFailed() => _callUIManager.OnDownstreamFailed();
        public Task ExitAndShowError(string errorTitle, string errorMessage) => _callUIManager.ExitAndShowError(errorTitle, errorMessage);
        public Task OnCompleteCall_Async() => _callUIManager.OnCompleteCall_Async();
        public void SetRemoteVideoEnabled(bool enabled) => _callUIManager.SetRemoteVideoEnabled(enabled);

        /// <summary>
        /// Also handed to the helper as a callback. Unlike the tap handler, it changes only the
        /// circle fill and the label and leaves the icon as it is. The work is posted to the main
        /// thread because the caller's thread is not fixed.
        /// </summary>
        public void SetLocalVideoEnabled(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MuteVideoCircle.Fill = new SolidColorBrush(enabled ? Color.FromHex("#595a63") : Color.White);
                DisableVideoLabel.Text = enabled ? "video" : "video off";
            });
        }

        /// <summary>
        /// Also handed to the helper as a callback; like SetLocalVideoEnabled, it sets only the
        /// fill and the label and leaves the icon as it is.
        /// </summary>
        public void SetAudioMutedButtonState(bool muted)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MuteAudioCircle.Fill = new SolidColorBrush(muted ? Color.White : Color.FromHex("#595a63"));
                MuteAudioLabel.Text = muted ? "muted" : "mute";
            });
        }

        #endregion

        private async void OnEndCallClicked(object sender, EventArgs e)
        {
            try
            {
                // Disabled before the await so that further taps cannot request the end again
                // while EndCall_Async is running.
                EndCallButton.IsEnabled = false;
                await _viewModel.CallManager.EndCall_Async();
            }
            catch (Exception ex)
            {
                // The handler is async void, so an exception that escaped here could not be
                // observed by any caller; it is reported instead.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Leaves the call screen for the call history.
        /// </summary>
        protected async Task HandleUserSignOut()
        {
            // The helper receives this method as its exit callback. It makes Calling the current
            // feature and replaces the navigation root with the call history.
            try
            {
                _mainNavigationService.SetCurrentFeature(NavigationMenuFeatureEnum.Calling);
                SetRootNavigationPage(new CallingHistoryPage());
                // Only on Android is KeepScreenOn cleared here, on the main thread.
                if (Device.RuntimePlatform == "Android")
                {
                    Device.BeginInvokeOnMainThread(() => { DeviceDisplay.KeepScreenOn = false; });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OnFlipCameraTapped(object sender, EventArgs e)
        {
            if (_viewModel == null)
                return;

            // Read before the flip command runs, so the colours reflect the position before the
            // flip. A publisher reporting "back" gets the dark fill with a white icon; any other
            // value gets a white fill with a dark icon.
            var usingFrontCamera = _viewModel.Publisher.CameraPosition != "back";
            _viewModel.FlipCameraCommand.Execute(null);

            // Update camera flip button
            Device.BeginInvokeOnMainThread(() =>
            {
                FlipCameraCircle.Fill = new SolidColorBrush(usingFrontCamera ? Color.White : Color.FromHex("#595a63"));
                FlipCameraImage.BrushColor = usingFrontCamera ? Color.FromHex("#595a63") : Color.White;
            });
        }

        private void OnTapToggleVideo(object sender, EventArgs e)
        {
            _viewModel.ToggleVideoCommand.Execute(null);
            // Read after the command, so it reflects the new state. For example, PublishVideo
            // false gives a white fill, the video-off icon at height 31 and the label "video off".
            var toggled = _viewModel.Publisher.PublishVideo == false;

            // Update toggle video button
            Device.BeginInvokeOnMainThread(() =>
            {
                MuteVideoCircle.Fill = new SolidColorBrush(toggled ? Color.White : Color.FromHex("#595a63"));
                DisableVideoImage.ResourceId = toggled ? "icons-fa-dark-gray-ac-video-off.svg" : "accountable-calling-video-gray.svg";
                DisableVideoImage.BrushColor = toggled ? Color.FromHex("#595a63") : Color.White;
                DisableVideoImage.HeightRequest = toggled ? 31 : 26;
                DisableVideoLabel.Text = toggled ? "video off" : "video";
            });
        }

        private void OnTapToggleMute(object sender, EventArgs e)
        {
            _viewModel.TogglePublisherAudioCommand.Execute(null);
            // Read after the command runs. For example, PublishAudio false gives a white fill, the
            // muted microphone icon at width 38 and the label "muted".
            var muted = _viewModel.Publisher.PublishAudio == false;

            // Update toggle mute button
            Device.BeginInvokeOnMainThread(() =>
            {
                MuteAudioCircle.Fill = new SolidColorBrush(muted ? Color.White : Color.FromHex("#595a63"));
                MuteAudioImage.ResourceId = muted ? "icons-fa-dark-gray-ac-mic-muted.svg" : "icons-fa-dark-gray-mic.svg";
                MuteAudioImage.BrushColor = muted ? Color.FromHex("#595a63") : Color.White;
                MuteAudioImage.WidthRequest = muted ? 38 : 24;
                MuteAudioLabel.Text = muted ? "muted" : "mute";
            });
        }
    }
}
