/*
 * Wraps the server's SignUp endpoints: each public method forwards to the injected BaseApiService
 * with an API version, the controller name "SignUp", an action name and, where needed, a request
 * DTO and a timeout. Every call sits in a try/catch that turns any exception into a returned
 * result through ApiServiceExceptionHelper. This includes an exception raised by the awaited task,
 * so callers inspect a result object instead of catching. Most methods use the APIVersion.V2 path
 * and return ApiRequestResult, while CreateAccountAsync uses the V2ApiVersion path and returns its
 * result type directly. The class holds no state beyond the shared base service and enforces no
 * call order between the methods.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class SignUpApiService
    {
        /// <summary>
        /// The only collaborator, assigned once in the constructor and never reassigned, so every
        /// request from this class goes through the same BaseApiService instance.
        /// </summary>
        private readonly BaseApiService _baseApiService;

        public SignUpApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        /// <summary>
        /// A GET with no query parameters or body; the second type argument is the error type
        /// carried by the returned result next to the success payload.
        /// </summary>
        public async Task<ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>> GetUnmatchedAccountInfoAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(APIVersion.V2, "SignUp", "GetUnmatchedAccountInfo");
            }
            catch (System.Exception e)
            {
                // The helper gets the same two type arguments as the request, so the fallback
                // result matches the declared return type exactly and the method never rethrows.
                return ApiServiceExceptionHelper.HandleException<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(e);
            }
        }

        public async Task<ApiRequestResult<GetIsAccountMatchedResult, GetIsAccountMatchedError>> GetIsAccountMatchedAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<GetIsAccountMatchedResult, GetIsAccountMatchedError>(APIVersion.V2, "SignUp", "GetIsAccountMatched");
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetIsAccountMatchedResult, GetIsAccountMatchedError>(e);
            }
        }

#pragma warning disable CS0618 // Type or member is obsolete
        public async Task<CreateAccountResult> CreateAccountAsync(CreateAccountRequest requestDto)
        {
            try
            {
                // The timeout 1 * 60 * 1000 evaluates to 60,000; methods in this class that omit
                // the argument rely on BaseApiService's default instead.
                return await _baseApiService.PostV2Async<CreateAccountResult, CreateAccountError>(V2ApiVersion.V4_10, "SignUp", "CreateAccount", requestDto, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                // HandleExceptionV2 is the counterpart for the V2 path: it yields a
                // CreateAccountResult built for CreateAccountError, so the exception case fits the
                // same return type as a normal response.
                return ApiServiceExceptionHelper.HandleExceptionV2<CreateAccountResult, CreateAccountError>(e);
            }
        }
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// The request DTO is passed through unchanged as the POST body; no validation happens in
        /// this class.
        /// </summary>
        public async Task<ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>> CreatePendingSignUpAsync(CreatePendingSignupRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<CreatePendingSignupResult, CreatePendingSignupError>(APIVersion.V2, "SignUp", "CreatePendingSignup", requestDto);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<CreatePendingSignupResult, CreatePendingSignupError>(e);
            }
        }

        public async Task<ApiRequestResult<VerifyPendingSignupResult, VerifyPendingSignupError>> VerifyPendingSignUpAsync(VerifyPendingSignupRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<VerifyPendingSignupResult, VerifyPendingSignupError>(APIVersion.V2, "SignUp", "VerifyPendingSignUp", requestDto);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<VerifyPendingSignupResult, VerifyPendingSignupError>(e);
            }
        }

        /// <summary>
        /// Uses the single-type ApiRequestResult form, so no typed error is requested, and sets the
        /// 60,000 timeout.
        /// </summary>
        public async Task<ApiRequestResult<ResendVerifyCodeResult>> ResendVerifyCodeAsync(ResendVerifyCodeRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<ResendVerifyCodeResult>(APIVersion.V2, "SignUp", "ResendVerifyCode", requestDto, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<ResendVerifyCodeResult>(e);
            }
        }

        public async Task<ApiRequestResult<ValidateMatchCodeResult, ValidateMatchCodeError>> ValidateMatchCodeAsync(ValidateMatchCodeRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<ValidateMatchCodeResult, ValidateMatchCodeError>(APIVersion.V2, "SignUp", "ValidateMatchCode", requestDto);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<ValidateMatchCodeResult, ValidateMatchCodeError>(e);
            }
        }

        public async Task<ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError>> ValidateEmailMatchAsync(ValidateEmailMatchRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<ValidateEmailMatchResult, ValidateEmailMatchError>(APIVersion.V2, "SignUp", "ValidateEmailMatch", requestDto);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<ValidateEmailMatchResult, ValidateEmailMatchError>(e);
            }
        }

        /// <summary>
        /// Same pattern as the other match calls, with the body passed as param and a typed
        /// UpdateMatchInformationError in the result.
        /// </summary>
        public async Task<ApiRequestResult<UpdateMatchInformationResult, UpdateMatchInformationError>> UpdateMatchInformationAsync(UpdateMatchInformationRequest param)
        {
            try
            {
                return await _baseApiService.PostAsync<UpdateMatchInformationResult, UpdateMatchInformationError>(APIVersion.V2, "SignUp", "UpdateMatchInformation", param);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<UpdateMatchInformationResult, UpdateMatchInformationError>(e);
            }
        }

        /// <summary>
        /// Posts to "UpdateCoparentInformation" but reuses UpdateMatchInformationResult as the
        /// payload type. It requests no typed error and uses the 60,000 timeout.
        /// </summary>
        public async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateCoparentInformationAsync(UpdateCoparentInformationRequest param)
        {
            try
            {
                return await _baseApiService.PostAsync<UpdateMatchInformationResult>(APIVersion.V2, "SignUp", "UpdateCoparentInformation", param, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<UpdateMatchInformationResult>(e);
            }
        }

        /// <summary>
        /// Mirrors UpdateCoparentInformationAsync: same result type, same timeout, different action
        /// name and request type.
        /// </summary>
        public async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateChildInformationAsync(UpdateChildInformationRequest param)
        {
            try
            {
                return await _baseApiService.PostAsync<UpdateMatchInformationResult>(APIVersion.V2, "SignUp", "UpdateChildInformation", param, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<UpdateMatchInformationResult>(e);
            }
        }

        public async Task<ApiRequestResult<SendMatchCodeResult, SendMatchCodeError>> SendMatchCodeAsync(SendMatchCodeRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<SendMatchCodeResult, SendMatchCodeError>(APIVersion.V2, "SignUp", "SendMatchCode", requestDto);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<SendMatchCodeResult, SendMatchCodeError>(e);
            }
        }

        /// <summary>
        /// A POST that sends no request body, so nothing in this call identifies the account beyond
        /// what BaseApiService itself attaches.
        /// </summary>
        public async Task<ApiRequestResult<DeleteUnmatchedAccountResult, DeleteUnmatchedAccountError>> DeleteUnmatchedAccountAsync()
        {
            try
            {
                return await _baseApiService.PostAsync<DeleteUnmatchedAccountResult, DeleteUnmatchedAccountError>(APIVersion.V2, "SignUp", "DeleteUnmatchedAccount");
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<DeleteUnmatchedAccountResult, DeleteUnmatchedAccountError>(e);
            }
        }
    }
}
