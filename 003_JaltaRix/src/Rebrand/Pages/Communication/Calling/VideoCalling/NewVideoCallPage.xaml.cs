using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Interfaces.VideoCalling;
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
        protected override async Task HandleUserSignOut()
        {
            try
            {
                _mainNavigationService.SetCurrentFeature(NavigationMenuFeatureEnum.Calling);
                // Replaces the root navigation page with the call history instead of pushing it.
                SetRootNavigationPage(new CallingHistoryPage());
                if (Device.RuntimePlatform == "Android")
                {
                    // KeepScreenOn is only cleared on Android and is set on the main thread
                    // because it touches the display.
                    Device.BeginInvokeOnMainThread(() => { DeviceDisplay.KeepScreenOn = false; });
                }
            }
            catch (Exception ex)
            {
                // Failures are reported in the background and swallowed, so sign-out continues
                // even if navigation fails.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OnFlipCameraTapped(object sender, EventArgs e)
        {
            // Taps before the view model is set are ignored.
            if (_viewModel == null)
                return;

            // Read the camera position before the flip command runs, so true here means the camera
            // is now switching to the back and the button is highlighted white.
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
            // Read after the command runs, so the button reflects the new publishing state rather
            // than the old one.
            var toggled = _viewModel.Publisher.PublishVideo;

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
            // Also read after the command runs; the button shows white while audio is not
            // published.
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
