/*
 * Returns the new video call's ID and a token beside CreateVideoCallError codes.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class CreateVideoCallResult : BaseApiRequestResult<CreateVideoCallError>
    {
        public int VideoCallID { get; set; }
        public string Token { get; set; }
    }
}
