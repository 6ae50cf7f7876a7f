/*
 * Defines one factory method that builds an IVideoCall from the given call parameters.
 */
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface INativeVideoCallManager
    {
        IVideoCall CreateNativeVideoCall(VideoCallParameters callParams);
    }
}
