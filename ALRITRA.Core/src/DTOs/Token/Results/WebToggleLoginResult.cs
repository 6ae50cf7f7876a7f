/*
 * Returns the auth token from a web toggle login, with the refresh token kept out of the JSON
 * body.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Token.Results
{
    public class WebToggleLoginResult : BaseApiRequestResult<WebToggleLoginResultError>
    {
        public string AuthToken { get; set; }

        /// <summary>
        /// Newtonsoft omits this property during serialization, so it is available only in process.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public RefreshToken RefreshToken { get; set; }
    }
}
