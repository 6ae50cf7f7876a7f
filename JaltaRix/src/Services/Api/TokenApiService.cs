/*
 * Wraps the "Token" controller endpoints for login and token handling through the shared
 * BaseApiService. The two legacy logins call LoginAsyncV4 on the same "LegacyLogin" action at
 * V4_10 and differ only in whether an MFA token is sent. Temp web token and biometric token
 * issuance post through PostV2Async, biometric login has its own base method, and refresh-token
 * revocation is delegated entirely to BaseApiService. Every method catches any exception and
 * returns a result of its declared type from ApiServiceExceptionHelper. The V2 methods return the
 * result type itself, while BiometricLoginAsync returns an ApiRequestResult.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Login.Results;
using ALRITRA.Core.DTOs.Token;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class TokenApiService
    {
        private readonly BaseApiService _baseApiService;
        public TokenApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

#pragma warning disable CS0618 // Type or member is obsolete
        public async Task<LoginResultV3> LegacyLoginAsyncV4(string username, string password)
        {
            try
            {
                return await _baseApiService.LoginAsyncV4<LoginResultV3, LoginResultError>(V2ApiVersion.V4_10, "Token", "LegacyLogin", username: username, password: password);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<LoginResultV3, LoginResultError>(e);
            }
        }
        /// <summary>
        /// Same endpoint and version as LegacyLoginAsyncV4; the extra mfaToken argument is the only
        /// difference in the request.
        /// </summary>
        public async Task<LoginResultV3> MfaLegacyLoginAsync(string username, string password, MfaTokenData token)
        {
            try
            {
                return await _baseApiService.LoginAsyncV4<LoginResultV3, LoginResultError>(V2ApiVersion.V4_10, "Token", "LegacyLogin", username: username, password: password, mfaToken: token);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<LoginResultV3, LoginResultError>(e);
            }
        }
#pragma warning restore CS0618 // Type or member is obsolete
        /// <summary>
        /// Posts with no request body at V4_8, an older version than the login calls use.
        /// </summary>
        public async Task<GetTempWebTokenResults> GetTempWebTokenAsync()
        {
            try
            {
                return await _baseApiService.PostV2Async<GetTempWebTokenResults, GetTempWebTokenError>(V2ApiVersion.V4_8, "Token", "GetTempWebToken");
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetTempWebTokenResults, GetTempWebTokenError>(e);
            }
        }

        /// <summary>
        /// No version, controller or action is given here, so the route is not chosen in this
        /// class; only the exception fallback is set here.
        /// </summary>
        public async Task<RevokeRefreshTokenResult> RevokeRefreshTokenAsync()
        {
            try
            {
                return await _baseApiService.RevokeRefreshTokenAsync();
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<RevokeRefreshTokenResult, RevokeRefreshTokenResultError>(e);
            }
        }
        /// <summary>
        /// Issues a biometric token at V4_9, with UserTokenResultError rather than a
        /// biometric-specific error type, and the request passed by the named requestDto argument.
        /// </summary>
        public async Task<BiometricTokenResult> IssueBiometricTokenAsync(BiometricTokenRequest request)
        {
            try
            {
                return await _baseApiService.PostV2Async<BiometricTokenResult, UserTokenResultError>(V2ApiVersion.V4_9, "Token", "IssueBiometric", requestDto: request);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<BiometricTokenResult, UserTokenResultError>(e);
            }
        }
        /// <summary>
        /// mfaToken defaults to null and is forwarded unchanged, so one method covers login with
        /// and without MFA. Unlike the legacy logins, the exception path uses the generic
        /// HandleException and returns a wrapped result.
        /// </summary>
        public async Task<ApiRequestResult<LoginResultV3, LoginResultError>> BiometricLoginAsync(string biometricToken, MfaTokenData mfaToken = null)
        {
            try
            {
                return await _baseApiService.BiometricLoginAsync<LoginResultV3, LoginResultError>(V2ApiVersion.V4_9, "Token", "BiometricLogin", biometricToken: biometricToken, mfaToken: mfaToken);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<LoginResultV3, LoginResultError>(e);
            }
        }
    }
}
