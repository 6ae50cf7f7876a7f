/*
 * Recording URL fetch errors; the lone member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetRecordingUrlError
    {
        ServerError
    }
}
