/*
 * Failure reasons for getting a video recording; the enum holds ServerError alone.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetVideoRecordingError
    {
        ServerError
    }
}
