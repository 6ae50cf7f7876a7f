using Android.Content;
using Android.Widget;
using FM.LiveSwitch;

namespace JaltaRix.Droid.VideoCalling
{
    /// <summary>
    /// This device's media in a LiveSwitch call (camera and microphone), as LiveSwitchClientImplementation
    /// creates it: the camera picture is shown in the preview view GetView returns, which the layout manager
    /// places as the local view.
    /// </summary>
    public class LocalCameraMedia : LocalMedia
    {
        private readonly FrameLayout _preview;

        public LocalCameraMedia(Context context, bool disableAudio, bool disableVideo, AecContext aecContext)
        {
            AudioDisabled = disableAudio;
            VideoDisabled = disableVideo;
            AecContext = aecContext;
            _preview = new FrameLayout(context);
        }

        public bool AudioDisabled { get; }

        public bool VideoDisabled { get; }

        public AecContext AecContext { get; }

        /// <summary>The view the camera preview is drawn in.</summary>
        public Android.Views.View GetView()
        {
            return _preview;
        }
    }
}
