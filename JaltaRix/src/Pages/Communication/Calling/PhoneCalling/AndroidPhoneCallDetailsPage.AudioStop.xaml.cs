/*
 * Puts the recording player into its stopped state by clearing the playing flag at once, then
 * showing the play icon and hiding the restart button on the UI thread.
 */
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    public partial class AndroidPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        private void SetAudioStopped()
        {
            _playingRecording = false;

            // These control updates are queued rather than run inline, so the flag is already
            // false before the controls change.
            Device.BeginInvokeOnMainThread(() =>
            {
               PlayStatusImage.Source = "play_button_light_green.png";
               RestartRecordingButton.IsVisible = false;
            });
        }
    }
}
