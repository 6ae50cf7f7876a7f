using Xamarin.Forms;

namespace JaltaRix.XamarinCore.Controls.VideoCalling
{
    /// <summary>
    /// A frame holding one side's native video view: the remote video fills the call screen, the
    /// local preview is placed over it by the layout manager.
    /// </summary>
    public class VideoCallFrame : Frame
    {
        public bool IsRemote { get; }

        public VideoCallFrame(bool isRemote)
        {
            IsRemote = isRemote;
            Padding = 0;
            HasShadow = false;
            IsClippedToBounds = true;
            BackgroundColor = Color.Black;
        }

        /// <summary>
        /// Shows the given video view in this frame, in place of any view shown before.
        /// </summary>
        public void AddVideoView(View videoView)
        {
            Content = videoView;
        }
    }
}
