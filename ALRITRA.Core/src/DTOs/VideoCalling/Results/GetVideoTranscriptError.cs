/*
 * Failure reasons for getting a video transcript; ServerError is the enum's only value.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetVideoTranscriptError
    {
        ServerError
    }
}
