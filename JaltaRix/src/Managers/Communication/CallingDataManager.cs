/*
 * Fetches the calling balance, the calling-setup status and unseen voicemails through two API
 * services, keeping the first two in the static CallingData. A request reported as unsuccessful
 * yields null and leaves CallingData unchanged.
 */
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Results;

namespace JaltaRix.Managers.Communication
{
    public class CallingDataManager
    {
        private readonly MyAccountApiService _accountApiService;
        private readonly CallingApiService _callingApiService;

        public CallingDataManager(MyAccountApiService myAccountApiService, CallingApiService callingApiService)
        {
            _accountApiService = myAccountApiService;
            _callingApiService = callingApiService;
        }

        /// <summary>
        /// Returns null when the account service reports failure, so callers can tell a failed
        /// request from a zero balance. On success the value is also stored in CallingData.Balance.
        /// </summary>
        public async Task<int?> GetCallingBalanceAsync()
        {
            ApiRequestResult<int> balanceRequestResult = await _accountApiService.GetCompleteCallingBalanceAsync();

            if (!balanceRequestResult.Success)
            {
                return null;
            }

            CallingData.Balance = balanceRequestResult.Value;

            return balanceRequestResult.Value;
        }

        public async Task<bool?> GetHasCompleteCallingSetupAsync()
        {
            // if we've already checked, don’t query again unless you purposely need the data refreshed
            if (CallingData.HasCompleteCallingSetup != null)
            {
                return CallingData.HasCompleteCallingSetup.Value;
            }

            // Only reached when nothing is cached yet. A failed request returns null and leaves
            // the cache null, so the next call queries again.
            GetHasCompleteCallingSetupResult getHasCompleteCallingSetupResult = await _callingApiService.GetHasCompleteCallingSetupAsync();

            if (!getHasCompleteCallingSetupResult.Success)
            {
                return null;
            }

            CallingData.HasCompleteCallingSetup = getHasCompleteCallingSetupResult.HasCompleteCallingSetup;

            return getHasCompleteCallingSetupResult.HasCompleteCallingSetup;
        }

        /// <summary>
        /// Passes the service result straight through without caching, so each call queries again.
        /// </summary>
        public async Task<GetCallsResult> GetUnseenVoicemailsAsync()
        {
            GetCallsResult result = await _callingApiService.GetUnseenVoicemailsAsync();

            return result;
        }
    }
}
