/*
 * Returns the new voicemail's ID and a token beside CreateVoicemailError codes.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class CreateVoicemailResult : BaseApiRequestResult<CreateVoicemailError>
    {
        public int VoicemailID { get; set; }
        public string Token { get; set; }
    }
}
