using ALRITRA.Core.Models.Calling;

namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// What a video call is created from: its type, whether this user starts it, the conversation
    /// it belongs to, and for a call being joined, the call's ID.
    /// </summary>
    public class VideoCallParameters
    {
        public VideoCallParameters(CallType callType, bool isCallCreator, int? threadID, int? videoCallID)
        {
            CallType = callType;
            IsCallCreator = isCallCreator;
            ThreadID = threadID;
            VideoCallID = videoCallID;
        }

        public CallType CallType { get; }
        public bool IsCallCreator { get; }
        public int? ThreadID { get; }
        public int? VideoCallID { get; }
    }
}
