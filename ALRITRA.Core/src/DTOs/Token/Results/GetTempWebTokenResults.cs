/*
 * Returns a temporary web auth token with a typed error.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public class GetTempWebTokenResults : BaseApiRequestResult<GetTempWebTokenError>
    {
        public string AuthToken { get; set; }
    }
}
