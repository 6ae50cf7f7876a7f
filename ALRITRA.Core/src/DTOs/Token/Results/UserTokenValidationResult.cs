/*
 * Bundles the outcome of validating a user token: a success flag, an optional error code and
 * message, the token's details and the user it belongs to.
 */
using ALRITRA.Core.Models.Admin;

namespace ALRITRA.Core.DTOs.Token.Results
{
    public class UserTokenValidationResult
    {
        public bool Success { get; set; }
        public UserTokenResultError? ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public TPUserToken TokenInfo { get; set; }
        public User User { get; set; }

        /// <summary>
        /// The only constructor takes every value, so each instance is built with all five values
        /// at once; ErrorCode is nullable, so it can be left null.
        /// </summary>
        public UserTokenValidationResult(bool success, UserTokenResultError? errorCode, string errorMessage, TPUserToken tokenInfo, User user)
        {
            Success = success;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            TokenInfo = tokenInfo;
            User = user;
        }
    }
}
