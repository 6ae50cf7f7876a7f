/*
 * Returns a new account's auth token, email, match code and user ID, plus a refresh token kept out
 * of the JSON body.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class CreateAccountResult : BaseApiRequestResult<CreateAccountError>
    {
        public string AuthToken { get; set; }
        /// <summary>
        /// Newtonsoft skips this property when it serializes the result, so the refresh token stays
        /// available in process but never appears in the response body.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public RefreshToken RefreshToken { get; set; }
        public string Email { get; set; }
        public string MatchCode { get; set; }
        public int UserID { get; set; }
    }
}
