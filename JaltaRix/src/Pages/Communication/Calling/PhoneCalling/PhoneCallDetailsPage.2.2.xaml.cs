/*
 * Tracks whether the recording is playing and updates the play/pause image and restart button to
 * match; each method sets the _playingRecording flag right away, then queues its visual changes
 * onto the main thread.
 */
using JaltaRix.Resx;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    public partial class PhoneCallDetailsPage : TPControls.ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        private void SetAudioPlaying()
        {
            _playingRecording = true;
            // Posting to the main thread lets these methods be called from non-UI threads, so the
            // image may update after the flag has already changed.
            Device.BeginInvokeOnMainThread(() =>
            {
                PlayStatusImage.Source = "pause_button_light_green.png";
                RestartRecordingButton.IsVisible = true;
            });
        }

        private void SetAudioPaused()
        {
            _playingRecording = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Pausing leaves the restart button visible; only stopping hides it.
                PlayStatusImage.Source = "play_button_light_green.png";
            });
        }

        private void SetAudioStopped()
        {
            _playingRecording = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                PlayStatusImage.Source = "play_button_light_green.png";
                RestartRecordingButton.IsVisible = false;
            });
        }
    }
}
