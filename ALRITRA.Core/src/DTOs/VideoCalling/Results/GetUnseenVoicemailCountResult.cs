/*
 * Returns the unseen voicemail count, which is zero unless the producer sets it.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetUnseenVoicemailCountResult : BaseApiRequestResult<GetUnseenVoicemailCountError>
    {
        public int UnseenVoicemailCount { get; set; }
    }
}
