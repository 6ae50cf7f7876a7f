/*
 * Describes a login outcome that can hold a token string, the full mobile token wrapper and a
 * refresh token. A success starts from either a plain string or an AuthTokenWrapper. A failure can
 * be the pending SMS code step, a given error, or a given error that also keeps a login log id.
 */
using Newtonsoft.Json;
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Login.Results
{
    public class LoginResultV3 : BaseApiRequestResult<LoginResultError>
    {
        public string AuthToken { get; set; }
        public AuthTokenWrapper AuthTokenMobile { get; set; }
        /// <summary>
        /// Has no JsonIgnore, so Newtonsoft serialization includes the refresh token.
        /// </summary>
        public RefreshToken RefreshToken { get; set; }
        public int? LoginLogId { get; set; }
        public string MfaCookie { get; set; }
        public string RedactedPhoneNumber { get; set; }
        
        /// <summary>
        /// AuthTokenMobile stays null on this path, and only the string form is set.
        /// </summary>
        public LoginResultV3(string authToken, RefreshToken refreshToken, string mfaCookie = null) : base(success: true)
        {
            AuthToken = authToken;
            RefreshToken = refreshToken;
            MfaCookie = mfaCookie;
        }

        /// <summary>
        /// Keeps the whole wrapper in AuthTokenMobile and copies its AuthToken string into
        /// AuthToken, so both forms agree; authToken must not be null, since its AuthToken is read
        /// here.
        /// </summary>
        public LoginResultV3(AuthTokenWrapper authToken, RefreshToken refreshToken, string mfaCookie = null) : base(success: true)
        {
            AuthTokenMobile = authToken;
            AuthToken = authToken.AuthToken;
            RefreshToken = refreshToken;
            MfaCookie = mfaCookie;
        }
        
        /// <summary>
        /// Fails with MfaSmsRequired and a fixed prompt, storing loginLogId and the phone number as
        /// passed; an omitted number is empty rather than null.
        /// </summary>
        public LoginResultV3(int loginLogId, string redactedPhoneNumber = "") : base(
            success: false,
            errorCode: LoginResultError.MfaSmsRequired,
            errorMessage: "Please enter the multi-factor authentication code sent to your phone."
        )
        {
            LoginLogId = loginLogId;
            RedactedPhoneNumber = redactedPhoneNumber;
        }

        public LoginResultV3(LoginResultError errorCode, string errorMessage) : base(
            success: false,
            errorCode: errorCode,
            errorMessage: errorMessage
        ) { }
        
        /// <summary>
        /// Works like the plain error constructor but also records loginLogId, so an error code
        /// other than MfaSmsRequired can still carry a login log id.
        /// </summary>
        public LoginResultV3(int loginLogId, LoginResultError errorCode, string errorMessage) : base(
            success: false,
            errorCode: errorCode,
            errorMessage: errorMessage
        )
        {
            LoginLogId = loginLogId;
        }
        

        /// <summary>
        /// Leaves every property declared here at its default value.
        /// </summary>
        public LoginResultV3() : base() { }
    }
}
