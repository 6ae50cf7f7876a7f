/*
 * Video call creation errors; one member, ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum CreateVideoCallError
    {
        ServerError
    }
}
