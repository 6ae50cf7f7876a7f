/*
 * Failure reasons for getting a video call's status; ServerError is the enum's only value.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetVideoCallStatusError
    {
        ServerError
    }
}
