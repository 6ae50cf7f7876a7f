/*
 * Describes a login outcome built by one of four constructors: a success holding a token wrapper,
 * a pending SMS code step, a given error, or an empty result.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Login.Results
{
    public class LoginResult : BaseApiRequestResult<LoginResultError>
    {
        public AuthTokenWrapper AuthToken { get; set; }
        public int? LoginLogId { get; set; }
        public string MfaCookie { get; set; }

        /// <summary>
        /// mfaCookie is optional and stays null when it is left out.
        /// </summary>
        public LoginResult(AuthTokenWrapper authToken, string mfaCookie = null) : base(success: true)
        {
            AuthToken = authToken;
            MfaCookie = mfaCookie;
        }
        /// <summary>
        /// Fails with MfaSmsRequired and a fixed prompt and keeps loginLogId, while AuthToken stays
        /// null.
        /// </summary>
        public LoginResult(int loginLogId) : base(
            success: false,
            errorCode: LoginResultError.MfaSmsRequired,
            errorMessage: "Please enter the multi-factor authentication code sent to your phone."
        )
        {
            LoginLogId = loginLogId;
        }

        /// <summary>
        /// Fails with whatever code and message the caller passes, setting none of the properties
        /// declared here.
        /// </summary>
        public LoginResult(LoginResultError errorCode, string errorMessage) : base(
            success: false,
            errorCode: errorCode,
            errorMessage: errorMessage
        ) { }

        /// <summary>
        /// Leaves every property declared here at its default value.
        /// </summary>
        public LoginResult() : base() { }
    }
}
