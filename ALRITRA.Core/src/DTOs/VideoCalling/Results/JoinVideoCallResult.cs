/*
 * Returns a token for the joined call beside JoinVideoCallError codes.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class JoinVideoCallResult : BaseApiRequestResult<JoinVideoCallError>
    {
        public string Token { get; set; }
    }
}
