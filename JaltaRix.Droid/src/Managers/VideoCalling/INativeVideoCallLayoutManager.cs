using System;
using System.Threading.Tasks;
using LorlaRio;

namespace JaltaRix.Droid.Managers.VideoCalling
{
    /// <summary>
    /// The Android side of a video call's layout manager: the native video views it creates and places in the
    /// call's frames (IVideoCallLayoutManager holds the cross-platform part).
    /// </summary>
    public interface INativeVideoCallLayoutManager
    {
        VideoTextureView CreateNativeVideoView(Boolean SetZTop);

        Task<VideoTextureView> GetNativeLocalVideoViewAsync();

        Task<VideoTextureView> GetNativeRemoteVideoViewAsync();

        void AddLocalVideo();

        void AddRemoteVideo();
    }
}
