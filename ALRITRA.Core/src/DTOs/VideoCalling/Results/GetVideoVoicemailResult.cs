/*
 * Returns a VideoVoicemail as Value with GetVideoVoicemailError codes.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetVideoVoicemailResult : ApiRequestResult<VideoVoicemail, GetVideoVoicemailError>
    {
    }
}
