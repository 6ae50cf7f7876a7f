/*
 * Like a call request, but also carries the OriginalCallID the voicemail relates to.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class CreateVoicemailRequest
    {
        public string DeviceGuid { get; set; }
        public string ClientID { get; set; }
        public int OriginalCallID { get; set; }
        public int? ThreadID { get; set; }
    }
}
