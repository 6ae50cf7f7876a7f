/*
 * Returns a new auth token and refresh token as a user token result.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Token.Results
{
    public class RefreshTokenResult : UserTokenResult
    {
        /// <summary>
        /// Leaves both tokens null until they are set.
        /// </summary>
        public RefreshTokenResult()
        {
        }

        /// <summary>
        /// Sets both tokens at once, which is the usual way to build a successful refresh.
        /// </summary>
        public RefreshTokenResult(string authToken, RefreshToken refreshToken) : base()
        {
            this.AuthToken = authToken;
            this.RefreshToken = refreshToken;
        }

        public string AuthToken { get; set; }
        public RefreshToken RefreshToken { get; set; }
    }
}
