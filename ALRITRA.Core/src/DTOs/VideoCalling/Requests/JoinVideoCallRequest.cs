/*
 * Identifies the device and client joining an existing video call by ID.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class JoinVideoCallRequest
    {
        public string DeviceGuid { get; set; }
        public string ClientId { get; set; }
        public int VideoCallId { get; set; }
    }
}
