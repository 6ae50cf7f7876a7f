/*
 * Video call permission check errors; just ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetAllowsVideoCallsError
    {
        ServerError
    }
}
