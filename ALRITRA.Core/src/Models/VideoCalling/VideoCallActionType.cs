/*
 * Whether an action concerns a live video call (0) or a video voicemail (1).
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public enum VideoCallActionType
    {
        VideoCall = 0,
        VideoVoicemail = 1
    }
}
