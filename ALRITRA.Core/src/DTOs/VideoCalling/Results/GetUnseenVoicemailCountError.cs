/*
 * Unseen voicemail count errors; ServerError (0) is the only member.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum GetUnseenVoicemailCountError
    {
        ServerError
    }
}
