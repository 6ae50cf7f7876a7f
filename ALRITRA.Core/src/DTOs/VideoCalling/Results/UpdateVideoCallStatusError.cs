/*
 * Failure reasons for updating a video call's status; ServerError is the enum's only value.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum UpdateVideoCallStatusError
    {
        ServerError
    }
}
