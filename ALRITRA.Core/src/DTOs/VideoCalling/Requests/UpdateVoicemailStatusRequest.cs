/*
 * Pairs a voicemail ID with its new status, using the video call status enum.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class UpdateVoicemailStatusRequest
    {
        public int VoicemailID { get; set; }
        public VideoCallStatus NewStatus { get; set; }

    }
}
