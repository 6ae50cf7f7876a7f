/*
 * Video call fetch errors; only ServerError, which has value 0.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetVideoCallError
    {
        ServerError
    }
}
