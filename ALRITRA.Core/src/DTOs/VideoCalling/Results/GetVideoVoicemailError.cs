/*
 * Failure reasons for getting a video voicemail; the enum holds ServerError alone.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetVideoVoicemailError
    {
        ServerError
    }
}
