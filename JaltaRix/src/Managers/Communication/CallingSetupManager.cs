/*
 * Fetches calling-setup state from the server and caches it in the inherited model properties.
 * Each public method awaits one call to the terms-of-service service, the calling service or the
 * user data manager, then passes the result to a private handler. Each handler returns true or
 * false and, only on success, writes into the model, so a failure keeps the earlier cached values.
 * Handlers report exceptions through RaygunHelper.SendInBackground and return false, but an
 * exception thrown by the awaited call itself reaches the caller, because only the handlers catch.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models.CallingSetup;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.Terms;

namespace JaltaRix.Managers.Communication
{
    /// <summary>
    /// Caches calling-setup state in the inherited model properties. Dependencies are resolved from
    /// Startup.ServiceProvider, which must be ready before construction.
    /// </summary>
    public class CallingSetupManager : CallingSetupModel
    {
        /// <summary>
        /// Resolved once in the constructor. GetService returns null for an unregistered type, and
        /// the first call through such a field then throws outside any handler's try.
        /// </summary>
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingApiService _callingApiService;
        private readonly UserDataManager _userDataManager;
        
        public CallingSetupManager()
        {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
        }

        public async Task<bool> GetHasAcceptedLatestCallingTos()
        {
            // There is no ConfigureAwait(false), so the continuation resumes on the caller's
            // context. That matters if these properties drive bindings on the UI thread.
            ApiRequestResult<BooleanApiResult> result =
                await _termsOfServiceApiService
                .HasAcceptedLatestTosTypeAsync((int)TosType.CallingRecordingAndContactsUpload);

            return HandleGetHasAcceptedLatestCallingTosResults(result);
        }

        /// <summary>
        /// True means the answer was cached, not that the user accepted. The answer itself is in
        /// HasAcceptedLatestTos.
        /// </summary>
        private bool HandleGetHasAcceptedLatestCallingTosResults(ApiRequestResult<BooleanApiResult> result)
        {
            try
            {
                // A failed request leaves HasAcceptedLatestTos at its earlier value, whatever that
                // was.
                if (!result.Success)
                {
                    return false;
                }

                // A null BooleanApiResult throws here, and the catch turns that into false.
                HasAcceptedLatestTos = result.Value.Value;

                return true;
            }
            catch (System.Exception exception)
            {
                // The exception is reported in the background and not rethrown, so the caller sees
                // false.
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetUserMobilePhoneInfo()
        {
            bool getUserPhoneInfoResult = await _userDataManager.GetUserPhoneInfo();

            // UserDataManager fills UserData.PhoneInfo, and on success PhoneInfo is copied from
            // there. That only works if GetUserPhoneInfo updates that shared store.
            return HandleGetUserMobilePhoneInfoResults(getUserPhoneInfoResult);
        }

        /// <summary>
        /// A false result from UserDataManager skips the copy, so PhoneInfo keeps its earlier
        /// value.
        /// </summary>
        private bool HandleGetUserMobilePhoneInfoResults(bool result)
        {
            try
            {
                if (!result)
                {
                    return false;
                }

                // If UserData.PhoneInfo is null, PhoneInfo becomes null and the method still
                // returns true.
                PhoneInfo = UserData.PhoneInfo;

                return true;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Caches this user's video-call setting. The co-parent's settings are fetched separately
        /// by GetCoparentCallingSettings.
        /// </summary>
        public async Task<bool> GetAllowsVideoCalls()
        {
            GetAllowsVideoCallsResult getAllowsVideoCallsResult =
                await _callingApiService
                .   GetAllowsVideoCallsAsync();

            return HandleGetAllowsVideoCallsResults(getAllowsVideoCallsResult);
        }

        private bool HandleGetAllowsVideoCallsResults(GetAllowsVideoCallsResult result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                // Overwritten only after a successful fetch, which makes this the one way to
                // refresh the value after SetAllowsVideoCalls.
                AllowsVideoCalls = result.AllowsVideoCalls;

                return true;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetCoparentCallingSettings()
        {
            GetCoparentCallingSettingsResult getAllowsVideoCallsResult =
                await _callingApiService
                .   GetCoparentCallingSettingsAsync();

            return HandleGetCoparentCallingSettingsResults(getAllowsVideoCallsResult);
        }

        /// <summary>
        /// Its result is stored in CoparentAllowsVideoCalls and CoparentAllowsPhoneCalls, not in
        /// AllowsVideoCalls.
        /// </summary>
        private bool HandleGetCoparentCallingSettingsResults(GetCoparentCallingSettingsResult result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                // Both co-parent flags are written together, and only when the call succeeds.
                CoparentAllowsVideoCalls = result.AllowsVideoCalls;
                CoparentAllowsPhoneCalls = result.AllowsPhoneCalls;

                return true;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Does not update AllowsVideoCalls, so the cached value stays stale until
        /// GetAllowsVideoCalls runs again.
        /// </summary>
        public async Task<bool> SetAllowsVideoCalls(SetAllowsVideoCallsRequest request)
        {
            SetAllowsVideoCallsResult setAllowsVideoCallsResult =
                await _callingApiService
                .SetAllowsVideoCallsAsync(request);

            return HandleSetAllowsVideoCallsResults(setAllowsVideoCallsResult);
        }

        /// <summary>
        /// Static because it touches no cached state. A null result throws on Success, and the
        /// catch turns that into false.
        /// </summary>
        private static bool HandleSetAllowsVideoCallsResults(SetAllowsVideoCallsResult result)
        {
            try
            {
                return result.Success;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Caches nothing. The returned bool is the only sign that setup was completed.
        /// </summary>
        public async Task<bool> CompleteCallingSetup(CompleteCallingSetupRequest request)
        {
            CompleteCallingSetupResult result = await _callingApiService.CompleteCallingSetupAsync(request);

            return HandleCompleteCallingSetupResults(result);
        }

        /// <summary>
        /// Static twin of the SendCoparentReminderResult overload below. The parameter type decides
        /// which one runs.
        /// </summary>
        private static bool HandleCompleteCallingSetupResults(CompleteCallingSetupResult result)
        {
            try
            {
                return result.Success;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// A failed send leaves HasSentReminder unchanged, so an earlier success still shows as
        /// sent.
        /// </summary>
        public async Task<bool> SendCoparentReminder(SendCoparentReminderRequest request)
        {
            SendCoparentReminderResult result =
                    await _callingApiService
                    .SendCoparentReminderAsync(request);

            // Resolves to the SendCoparentReminderResult overload by parameter type, not the
            // static overload that takes CompleteCallingSetupResult.
            return HandleCompleteCallingSetupResults(result);
        }

        /// <summary>
        /// An instance method, unlike its static namesake, because it writes HasSentReminder.
        /// </summary>
        private bool HandleCompleteCallingSetupResults(SendCoparentReminderResult result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                // Set only on success and never cleared here, so after one sent reminder it stays
                // true for the life of this instance.
                HasSentReminder = true;

                return true;
            }
            catch (System.Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }
    }
}
