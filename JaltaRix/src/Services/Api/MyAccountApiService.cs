/*
 * Wraps the account endpoints of the server API as async methods, each of which forwards to the
 * injected BaseApiService and returns its result object. Two call styles appear: GetAsync,
 * PostAsync and PutAsync return ApiRequestResult wrappers, while GetV2Async, PostV2Async and
 * PutV2Async take a result type and an error type and return the result type itself. In every
 * method but one, an exception is caught and passed to ApiServiceExceptionHelper, so the caller
 * gets a result object back instead of the exception. GetCoparentNameAsync reports exceptions
 * itself and is the only method that keeps a value between calls, in the app memory cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Subscription.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.Models.UserAccount;
using ALRITRA.Core.Enums;
using DTOs = ALRITRA.Core.DTOs;

namespace JaltaRix.Services.Api
{
    /// <summary>
    /// Stores nothing but the BaseApiService given to the constructor, so all request state lives
    /// in that shared service and in the returned result objects.
    /// </summary>
    public class MyAccountApiService
    {
        /// <summary>
        /// Shared transport for every request here; each method passes it an API version, a
        /// controller name, a method name and, where needed, a DTO or a dictionary of parameters.
        /// </summary>
        readonly BaseApiService _baseApiService;

        public MyAccountApiService(BaseApiService baseApiService)
        {
            this._baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<AccountInfo>> GetAccountInfoAsync()
        {
            try
            {
                // GET MyAccount/GetAccountInfo at V1; if the call throws, the exception is turned
                // into a result by ApiServiceExceptionHelper.HandleException instead of reaching
                // the caller.
                return await _baseApiService.GetAsync<AccountInfo>(APIVersion.V1, "MyAccount", "GetAccountInfo");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<AccountInfo>(e);
            }
        }

        public async Task<ApiRequestResult<AccountStatusResult>> GetAccountStatusAsync()
        {
            try
            {
                // Gives the version as the literal 1 rather than the APIVersion value used by the
                // method above; the next two calls do the same.
                return await _baseApiService.GetAsync<AccountStatusResult>(1, "MyAccount", "GetAccountStatus");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<AccountStatusResult>(e);
            }
        }

        public async Task<ApiRequestResult<TierSubscription>> GetTierSubscriptionAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<TierSubscription>(1, "MyAccount", "GetTierSubscription");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<TierSubscription>(e);
            }
        }

        public async Task<ApiRequestResult<bool>> GetHasMultipleAppleSubscriptionsAsync()
        {
            try
            {
                // The endpoint is named GetAppleHasDoubleSubscription while this method says
                // Multiple, so search by the server name when tracing the call; the bool comes
                // back in the result's Value.
                return await _baseApiService.GetAsync<bool>(1, "MyAccount", "GetAppleHasDoubleSubscription");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<bool>(e);
            }
        }

        /// <summary>
        /// Serves the coparent name from the memory cache when it can, and otherwise asks the
        /// server and caches a good answer for one day.
        /// </summary>
        public async Task<ApiRequestResult<string>> GetCoparentNameAsync()
        {
            try
            {
                var nameResult = new ApiRequestResult<string>();

                // A null or empty cached string counts as a miss, so an empty name from the server
                // would be fetched again on every call.
                var fromCache = App.GetMemoryCache<string>("_coparentName");
                if (!string.IsNullOrEmpty(fromCache))
                {
                    nameResult.Value = fromCache;
                    nameResult.Success = true;
                    return nameResult;
                }

                // Reads the value as object and converts it with ToString below, so any JSON value
                // the server sends is turned into text rather than failing to deserialize as
                // string.
                var result = await _baseApiService.GetAsync<object>(APIVersion.V1, "MyAccount", "GetCoparentName");

                // Success is copied before the branches, so the returned result matches the server
                // call even when no value is set.
                nameResult.Success = result.Success;
                if (result.Success)
                {
                    // When the call succeeds but the value is null, the result reports success
                    // with a null Value and nothing is cached, so the next call asks the server
                    // again.
                    if (result.Value != null)
                    {
                        nameResult.Value = result.Value.ToString();
                        // Expires one day after now; until then later calls return without a
                        // network request, even if the name changes on the server.
                        App.SetMemoryCache<string>("_coparentName", nameResult.Value, DateTimeOffset.Now.AddDays(1));
                    }
                }
                else
                {
                    // On failure the server's error details are copied across.
                    nameResult.ErrorCode = result.ErrorCode;
                    nameResult.ErrorMessage = result.ErrorMessage;
                    // The placeholder "?" is returned but never cached, so a later call will retry
                    // the server.
                    nameResult.Value = "?";
                }

                return nameResult;
            }
            catch (Exception e)
            {
                // Unlike the other methods, the exception is reported through RaygunHelper and not
                // passed to ApiServiceExceptionHelper.
                RaygunHelper.SendInBackground(e);

                // Returns a result built with false and no Value, so the "?" placeholder is not
                // set on this path.
                return new ApiRequestResult<string>(false);
            }
        }

        public async Task<ApiRequestResult<UserMobilePhoneInfo>> GetUserMobilePhoneInfoAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<UserMobilePhoneInfo>(APIVersion.V1, "MyAccount", "GetUserMobilePhoneInfo");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<UserMobilePhoneInfo>(e);
            }
        }

        public async Task<ApiRequestResult<int>> GetCompleteCallingBalanceAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<int>(APIVersion.V1, "MyAccount", "GetCompleteCallingBalance");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<int>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.SendVerificationCodeResult> SendVerificationCodeAsync(DTOs.UserAccount.Requests.SendVerificationCodeRequest requestDto)
        {
            try
            {
                // POST MyAccount/SendVerificationCode at V2 in the typed style;
                // SendVerificationCodeError is the error type given to both the call and the
                // exception handler, so the two paths return the same result type.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.SendVerificationCodeResult, DTOs.UserAccount.Results.SendVerificationCodeError>(APIVersion.V2, "MyAccount", "SendVerificationCode", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.UserAccount.Results.SendVerificationCodeResult, DTOs.UserAccount.Results.SendVerificationCodeError>(e);
            }
        }

        public async Task<DTOs.EventTracking.Results.ConsentUrlResult> GetConsentsUrlAsync()
        {
            try
            {
                // A version 3 request made through GetV2Async, which takes the version as an
                // integer.
                return await this._baseApiService.GetV2Async<DTOs.EventTracking.Results.ConsentUrlResult, DTOs.EventTracking.Results.ConsentUrlResultError>(3, "MyAccount", "GetConsentsUrl");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.EventTracking.Results.ConsentUrlResult, DTOs.EventTracking.Results.ConsentUrlResultError>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.EnableMfaSmsResult>EnableMfaSmsAsync(DTOs.UserAccount.Requests.EnableMfaSmsRequest requestDto)
        {
            try
            {
                // The arguments are named here, but their order matches the positional calls in
                // the methods below.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.EnableMfaSmsResult, DTOs.UserAccount.Results.EnableMfaSmsError>(apiVersion: 2, controller: "MyAccount", method: "EnableMfaSms", requestDto: requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.UserAccount.Results.EnableMfaSmsResult, DTOs.UserAccount.Results.EnableMfaSmsError>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.ConfirmEnableMfaSmsResultV3> ConfirmEnableMfaSmsAsync(DTOs.UserAccount.Requests.ConfirmEnableMfaSmsRequestV3 requestDto)
        {
            try
            {
                // The request and result DTOs carry a V3 suffix and are sent at version 3, while
                // EnableMfaSmsAsync above uses version 2, so enabling and confirming go to
                // different API versions.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.ConfirmEnableMfaSmsResultV3, DTOs.UserAccount.Results.ConfirmEnableMfaSmsError>(apiVersion: 3, controller: "MyAccount", method: "ConfirmEnableMfaSms", requestDto: requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.UserAccount.Results.ConfirmEnableMfaSmsResultV3, DTOs.UserAccount.Results.ConfirmEnableMfaSmsError>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.DisableMfaSmsResultV3> DisableMfaSmsAsync(DTOs.UserAccount.Requests.DisableMfaSmsRequest request)
        {
            try
            {
                // Version 3 POST; the error type DisableMfaSmsError is repeated in the catch so
                // both paths produce a DisableMfaSmsResultV3.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.DisableMfaSmsResultV3, DTOs.UserAccount.Results.DisableMfaSmsError>(3, "MyAccount", "DisableMfaSms", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.UserAccount.Results.DisableMfaSmsResultV3, DTOs.UserAccount.Results.DisableMfaSmsError>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.RemoveMobilePhoneInfoResultV3> RemoveMobilePhoneInfoAsync(DTOs.UserAccount.Requests.RemoveMobilePhoneInfoRequest request)
        {
            try
            {
                // Version 3 POST that sends the removal request DTO as given.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.RemoveMobilePhoneInfoResultV3, DTOs.UserAccount.Results.RemoveMobilePhoneInfoError>(3, "MyAccount", "RemoveMobilePhoneInfo", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<DTOs.UserAccount.Results.RemoveMobilePhoneInfoResultV3, DTOs.UserAccount.Results.RemoveMobilePhoneInfoError>(e);
            }
        }

        public async Task<DTOs.UserAccount.Results.ChangePasswordResultV3> ChangePasswordAsync(DTOs.UserAccount.Requests.ChangePasswordParamV3 request)
        {
            try
            {
                // Goes to a controller named ChangePassword, not MyAccount, with a method also
                // named ChangePassword, at version 3.
                return await this._baseApiService.PostV2Async<DTOs.UserAccount.Results.ChangePasswordResultV3, DTOs.UserAccount.Results.ChangePasswordError>
                    (3, "ChangePassword", "ChangePassword", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<
                    DTOs.UserAccount.Results.ChangePasswordResultV3, DTOs.UserAccount.Results.ChangePasswordError>(e);
            }
        }

        public async Task<ApiRequestResult> ChangeEmailAsync(string newEmail)
        {
            try
            {
                // POSTs to the ChangeEmail controller with an empty method name; the DTO argument,
                // filled with a request object in GetChangePasswordResponseAsync, is null here,
                // and the new address travels in the dictionary under the key "newEmail".
                return await this._baseApiService.PostAsync(APIVersion.V2, "ChangeEmail", string.Empty, null, new Dictionary<string, object>
                {
                    { "newEmail", newEmail },
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// An older V1 password change that builds its own request from three strings, including an
        /// auth token, and returns an ApiRequestResult rather than a typed V3 result.
        /// </summary>
        public async Task<ApiRequestResult<ChangePasswordResult>> GetChangePasswordResponseAsync(
            string authToken, string currentPassword, string newPassword)
        {
            try
            {
                var request = new DTOs.UserAccount.Requests.ChangePasswordParam()
                {
                    AuthToken = authToken,
                    CurrentPassword = currentPassword,
                    NewPassword = newPassword,
                };
                // Posts to the ChangePassword controller with an empty method name, the same
                // controller used by ChangePasswordAsync but at V1.
                return await this._baseApiService.PostAsync<ChangePasswordResult>(APIVersion.V1, "ChangePassword", string.Empty, request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<ChangePasswordResult>(e);
            }
        }

        public async Task<ApiRequestResult> UpdateSendNewMessageEmailsAsync(bool sendNewMessageEmails)
        {
            try
            {
                // PUT with no DTO; the flag goes in the dictionary under "sendNewMessageEmails",
                // and the plain ApiRequestResult carries success and error details only.
                return await this._baseApiService.PutAsync(APIVersion.V1, "MyAccount", "UpdateSendNewMessageEmails", null, new Dictionary<string, object>
                {
                    { "sendNewMessageEmails", sendNewMessageEmails },
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SetRealNameAsync(string firstName, string lastName)
        {
            try
            {
                // Both name parts are sent in one dictionary, so they change in a single request.
                return await this._baseApiService.PutAsync(APIVersion.V1, "MyAccount", "SetRealName", null, new Dictionary<string, object>
                {
                    { "firstName", firstName },
                    { "lastName", lastName },
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult<DTOs.BaseApiResult>> ConfirmVerificationCodeAsync(string verifyCode)
        {
            try
            {
                // The dictionary sits in the fourth position here, where the non-generic PutAsync
                // calls pass null, because this generic overload is called with one argument
                // fewer.
                return await this._baseApiService.PutAsync<DTOs.BaseApiResult>(APIVersion.V1, "MyAccount", "ConfirmVerificationCode", new Dictionary<string, object>
                {
                    { "verifyCode", verifyCode },
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<DTOs.BaseApiResult>(e);
            }
        }

        public async Task<ApiRequestResult> UpdateAllowCallsFromOtherUserAsync(bool allowCallsFromOtherUser)
        {
            try
            {
                // Same PUT pattern as the two settings methods above, with the flag under
                // "allowCallsFromOtherUser".
                return await this._baseApiService.PutAsync(APIVersion.V1, "MyAccount", "UpdateAllowCallsFromOtherUser", null, new Dictionary<string, object>
                {
                    { "allowCallsFromOtherUser", allowCallsFromOtherUser },
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<UpdateBrandConsistencyEnabledResult> ToggleBetaAsync(bool value)
        {
            try
            {
                // The bool is wrapped in an UpdateBrandConsistencyEnabledRequest, so the endpoint
                // named ToggleBeta sets the value given rather than flipping the stored one.
                var requestDto = new DTOs.UserAccount.Requests.UpdateBrandConsistencyEnabledRequest()
                {
                    Enabled = value
                };

                return await this._baseApiService.PutV2Async<UpdateBrandConsistencyEnabledResult, UpdateBrandConsistencyEnabledError>(
                    apiVersion: 3, controller: "MyAccount", method: "ToggleBeta", requestDto: requestDto
                );
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateBrandConsistencyEnabledResult, UpdateBrandConsistencyEnabledError>(e);
            }
        }

        public async Task<GetBetaToggleAvailabilityResult> GetBetaToggleAvailability()
        {
            try
            {
                // Version 3 GET with no parameters; the result and error types are named without
                // the DTOs alias because their namespace is imported at the top.
                return await this._baseApiService.GetV2Async<GetBetaToggleAvailabilityResult, GetBetaToggleAvailabilityError>(
                    apiVersion: 3, controller: "MyAccount", method: "GetBetaToggleAvailability"
                );
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetBetaToggleAvailabilityResult, GetBetaToggleAvailabilityError>(e);
            }
        }
    }
}
