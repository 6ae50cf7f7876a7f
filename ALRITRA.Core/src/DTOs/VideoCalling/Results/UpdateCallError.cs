/*
 * Failure reasons for updating a call: a server error, or no matching video call was found.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum UpdateCallError
    {
        ServerError,
        VideoCallNotFound
    }
}
