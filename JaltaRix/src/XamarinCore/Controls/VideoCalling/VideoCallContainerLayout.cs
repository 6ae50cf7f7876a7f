using Xamarin.Forms;

namespace JaltaRix.XamarinCore.Controls.VideoCalling
{
    /// <summary>
    /// The call screen's video area: the remote frame and the local frame, both full size at first,
    /// the local one added last so it lies on top.
    /// </summary>
    public class VideoCallContainerLayout : AbsoluteLayout
    {
        public VideoCallFrame LocalVideoCallFrame { get; }
        public VideoCallFrame RemoteVideoCallFrame { get; }

        public VideoCallContainerLayout(VideoCallFrame localVideoCallFrame, VideoCallFrame remoteVideoCallFrame)
        {
            BackgroundColor = Color.Black;
            LocalVideoCallFrame = localVideoCallFrame;
            RemoteVideoCallFrame = remoteVideoCallFrame;

            UpdateFrameBounds(RemoteVideoCallFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            UpdateFrameBounds(LocalVideoCallFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            Children.Add(RemoteVideoCallFrame);
            Children.Add(LocalVideoCallFrame);
        }

        /// <summary>
        /// Places a frame at the given bounds, read as the flags say (proportional or absolute).
        /// </summary>
        public void UpdateFrameBounds(VideoCallFrame frame, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            SetLayoutBounds(frame, bounds);
            SetLayoutFlags(frame, flags);
        }
    }
}
