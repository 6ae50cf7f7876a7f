using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface INativeVideoCallManager
    {
        /// <summary>
        /// The parameter is named callGuid but takes all the call parameters.
        /// </summary>
        IVideoCall CreateNativeVideoCall(VideoCallParameters callGuid);
    }
}
