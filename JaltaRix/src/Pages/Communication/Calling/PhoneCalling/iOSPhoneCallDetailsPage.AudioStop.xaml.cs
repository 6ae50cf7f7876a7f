/*
 * Marks recording playback as stopped, then shows the play icon and hides the restart button.
 */
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
	public partial class iOSPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
	{
		private void SetAudioStopped()
		{
			this._playingRecording = false;

			// Views must be updated on the main thread, while the flag above changes at once on
			// the calling thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				this.PlayStatusImage.Source = "play_button_light_green.png";
				this.RestartRecordingButton.IsVisible = false;
			});
		}
	}
}
