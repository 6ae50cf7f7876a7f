/*
 * Returns a VideoCallRecording as Value with GetVideoRecordingError codes.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetVideoRecordingResult : ApiRequestResult<VideoCallRecording, GetVideoRecordingError>
    {
    }
}
