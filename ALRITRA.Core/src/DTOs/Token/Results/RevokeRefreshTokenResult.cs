/*
 * Reports whether revoking a refresh token updated anything, with a typed error.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public class RevokeRefreshTokenResult : BaseApiRequestResult<RevokeRefreshTokenResultError>
    {
        public bool UpdateSuccessful { get; set; }
    }
}
