/*
 * Identifies the calling device and client, with an optional thread ID.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class CreateVideoCallRequest
    {
        public string DeviceGuid { get; set; }
        public string ClientID { get; set; }
        public int? ThreadID { get; set; }

    }
}
