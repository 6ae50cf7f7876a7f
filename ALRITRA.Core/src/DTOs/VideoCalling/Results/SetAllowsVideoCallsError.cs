/*
 * Failure reasons for setting whether video calls are allowed; ServerError is its only value.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum SetAllowsVideoCallsError
    {
        ServerError
    }
}
