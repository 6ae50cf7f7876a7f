/*
 * Returns a VideoCall as Value with GetVideoCallError codes and adds nothing.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetVideoCallResult : ApiRequestResult<VideoCall, GetVideoCallError>
    {
    }
}
