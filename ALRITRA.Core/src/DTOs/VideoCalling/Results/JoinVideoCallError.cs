/*
 * Failure reasons for joining a video call; ServerError is the enum's only value.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum JoinVideoCallError
    {
        ServerError
    }
}
