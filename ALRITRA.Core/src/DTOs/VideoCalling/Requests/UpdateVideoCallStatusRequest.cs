/*
 * Pairs a video call ID with the VideoCallStatus it should move to.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class UpdateVideoCallStatusRequest
    {
        public int VideoCallId { get; set; }
        public VideoCallStatus NewStatus { get; set; }
    }
}
