/*
 * Voicemail creation errors; ServerError, value 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum CreateVoicemailError
    {
        ServerError
    }
}
