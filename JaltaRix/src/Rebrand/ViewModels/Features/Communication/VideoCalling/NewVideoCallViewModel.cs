using JaltaRix.Managers.Communication;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling
{
    /// <summary>
    /// Drives the new video call page: its buttons run on the call's manager, and Publisher tells
    /// the page what the local side currently sends (camera, video, audio).
    /// </summary>
    public class NewVideoCallViewModel : BaseViewModel
    {
        public NewVideoCallViewModel(VideoCallManager callManager)
        {
            CallManager = callManager;
            Publisher = new VideoCallPublisher(callManager);
            FlipCameraCommand = new Command(() => callManager.FlipCameraInput());
            ToggleVideoCommand = new Command(async () => await callManager.ToggleVideoMuteAsync());
            TogglePublisherAudioCommand = new Command(() => callManager.ToggleAudioMute());
        }

        public VideoCallManager CallManager { get; }

        public VideoCallPublisher Publisher { get; }

        public Command FlipCameraCommand { get; }

        public Command ToggleVideoCommand { get; }

        public Command TogglePublisherAudioCommand { get; }
    }

    /// <summary>
    /// The local side of the call, read from the call's settings.
    /// </summary>
    public class VideoCallPublisher
    {
        private readonly VideoCallManager _callManager;

        public VideoCallPublisher(VideoCallManager callManager)
        {
            _callManager = callManager;
        }

        public string CameraPosition => _callManager.VideoCall.CallSettings.UsingFrontCamera ? "front" : "back";

        public bool PublishVideo => _callManager.VideoCall.CallSettings.VideoEnabled;

        public bool PublishAudio => _callManager.VideoCall.CallSettings.AudioEnabled;
    }
}
