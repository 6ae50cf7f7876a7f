/*
 * Describes a login outcome that holds the token as a plain string next to a refresh token, with
 * constructors for success, a pending SMS code step, a given error, or an empty result.
 */
using Newtonsoft.Json;
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Login.Results
{
    public class LoginResultV2 : BaseApiRequestResult<LoginResultError>
    {
        public string AuthToken { get; set; }
        /// <summary>
        /// JsonIgnore makes Newtonsoft leave the refresh token out of serialized output, so it is
        /// reachable only on the object itself.
        /// </summary>
        [JsonIgnore]
        public RefreshToken RefreshToken { get; set; }
        public int? LoginLogId { get; set; }
        public string MfaCookie { get; set; }
        public string RedactedPhoneNumber { get; set; }
        
        public LoginResultV2(string authToken, RefreshToken refreshToken, string mfaCookie = null) : base(success: true)
        {
            AuthToken = authToken;
            RefreshToken = refreshToken;
            MfaCookie = mfaCookie;
        }
        /// <summary>
        /// Fails with MfaSmsRequired and a fixed prompt, storing loginLogId and the phone number as
        /// passed; an omitted number is empty rather than null.
        /// </summary>
        public LoginResultV2(int loginLogId, string redactedPhoneNumber = "") : base(
            success: false,
            errorCode: LoginResultError.MfaSmsRequired,
            errorMessage: "Please enter the multi-factor authentication code sent to your phone."
        )
        {
            LoginLogId = loginLogId;
            RedactedPhoneNumber = redactedPhoneNumber;
        }

        /// <summary>
        /// Fails with the caller's code and message, setting none of the properties declared here.
        /// </summary>
        public LoginResultV2(LoginResultError errorCode, string errorMessage) : base(
            success: false,
            errorCode: errorCode,
            errorMessage: errorMessage
        ) { }

        /// <summary>
        /// Leaves every property declared here at its default value.
        /// </summary>
        public LoginResultV2() : base() { }
    }
}
