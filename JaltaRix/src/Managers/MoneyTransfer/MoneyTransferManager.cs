/*
 * Loads money-transfer state for the current user into properties inherited from
 * MoneyTransferModel. Most public loaders await one API service call and hand the result to a
 * private handler. That handler copies the value into a property only on success and returns false
 * on failure. Any exception in the handler is sent through RaygunHelper and also returns false.
 * GetAccountInfo instead copies names from the static UserData after two UserDataManager fetches.
 * GetMostRecentFundingSource reads ValidFundingSources and Transfers, so it can only succeed after
 * GetFundingSourcesAsync and GetMoneyTransfers have loaded non-empty lists.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.Models.Terms;
using RequestsVerifyMicroDepositRequest = ALRITRA.Core.DTOs.MoneyTransfer.Request.VerifyMicroDepositRequest;
using ResponseVerifyFundingSourceMicroDepositResult = ALRITRA.Core.DTOs.MoneyTransfer.Response.VerifyFundingSourceMicroDepositResult;

namespace JaltaRix.Managers.MoneyTransfer
{
    public class MoneyTransferManager : MoneyTransferModel
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// Takes its services from Startup.ServiceProvider, so Startup must have built the provider
        /// before this is constructed.
        /// </summary>
        public MoneyTransferManager()
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
        }

        /// <summary>
        /// Seeds Customer and FundingSources with data the caller already holds.
        /// ValidFundingSources and DefaultFundingSource are not derived from that list here; only
        /// the funding-source handler computes them.
        /// </summary>
        public MoneyTransferManager(
            GetMoneyTransferCustomerResponse customer,
            List<GetMoneyTransferFundingSourceResponse> fundingSources
        )
        {
            Customer = customer;
            FundingSources = fundingSources;

            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
        }

        /// <summary>
        /// Runs both user-data fetches even if the first fails, then copies four name and initials
        /// values from the static UserData. Success is false if either fetch failed or any value is
        /// null or empty, but every non-empty value is still copied.
        /// </summary>
        public async Task<bool> GetAccountInfo()
        {
            bool success = true;

            // The two fetches are awaited one after the other. ConfigureAwait(false) lets the rest
            // of the method continue off the caller's synchronization context.
            bool fetchedUserInfo =
                await _userDataManager
                .GetAccountInfo()
                .ConfigureAwait(false);

            bool fetchedCoparentNameInfo =
                await _userDataManager
                .GetCoparentNameInfo()
                .ConfigureAwait(false);

            if (!fetchedUserInfo || !fetchedCoparentNameInfo)
            {
                success = false;
            }

            // Only non-empty values overwrite the model, so an empty UserData field leaves any
            // earlier property value in place.
            if (!string.IsNullOrEmpty(UserData.Name))
            {
                UserName = UserData.Name;
            }
            else
            {
                success = false;
            }

            if (!string.IsNullOrEmpty(UserData.Initials))
            {
                UserInitials = UserData.Initials;
            }
            else
            {
                success = false;
            }

            if (!string.IsNullOrEmpty(UserData.CoparentName))
            {
                CoparentName = UserData.CoparentName;
            }
            else
            {
                success = false;
            }

            if (!string.IsNullOrEmpty(UserData.CoparentInitials))
            {
                CoparentInitials = UserData.CoparentInitials;
            }
            else
            {
                success = false;
            }

            return success;
        }

        public async Task<bool> GetCustomer()
        {
            ApiRequestResult<GetMoneyTransferCustomerResponse, GetCustomerError> result =
                await _moneyTransferApiService
                .GetCustomerAsync()
                .ConfigureAwait(false)
            ;

            return HandleGetCustomerResults(result);
        }

        /// <summary>
        /// Customer is replaced only on success; on failure the previous Customer is kept.
        /// </summary>
        private bool HandleGetCustomerResults(ApiRequestResult<GetMoneyTransferCustomerResponse, GetCustomerError> result)
        {
            try
            {
                if (result.Success)
                {
                    Customer = result.Value;

                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                // Any exception while reading the result is reported in the background and turned
                // into false. Callers therefore only need to check the return value, and every
                // handler below follows the same pattern.
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetCoparent()
        {
            GetCoparentAccountStateResult result =
                await _moneyTransferApiService
                .GetCoparentAccountStateAsync()
                .ConfigureAwait(false)
            ;

            return HandleGetCoparentAccountStateResults(result);
        }

        /// <summary>
        /// A failed result leaves Coparent unchanged and returns false.
        /// </summary>
        private bool HandleGetCoparentAccountStateResults(GetCoparentAccountStateResult result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                Coparent = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetFundingSourcesAsync()
        {
            ApiRequestResult<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError> result =
                await _moneyTransferApiService
                .GetFundingSourcesAsync()
                .ConfigureAwait(false);

            return HandleGetFundingSourcesResults(result);
        }

        /// <summary>
        /// Derives ValidFundingSources (the sources not marked Removed) and DefaultFundingSource
        /// (the first valid one flagged DefaultDestination) from the loaded list. It sets
        /// DefaultFundingSourceError when there is no usable default.
        /// </summary>
        private bool HandleGetFundingSourcesResults(ApiRequestResult<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                // Assigned before the empty check, so FundingSources mirrors the server list even
                // when that list is empty or null.
                FundingSources = result.Value;

                DefaultFundingSourceError = false;

                // An empty or null list returns success early. In that case ValidFundingSources
                // is emptied, DefaultFundingSource is cleared and DefaultFundingSourceError is false.
                if (result.Value == null || result.Value.Count <= 0)
                {
                    ValidFundingSources = new List<GetMoneyTransferFundingSourceResponse>();
                    DefaultFundingSource = null;
                    return true;
                }

                // Example: for sources A (removed, default), B and C, the valid list is [B, C]. No
                // valid source carries the default flag, so DefaultFundingSource is null and the
                // error is set.
                List<GetMoneyTransferFundingSourceResponse> validFundingSources = FundingSources.Where(x => !x.Removed).ToList();

                // A list whose sources are all removed still ends in true, with an empty
                // ValidFundingSources and the error flag set.
                if (validFundingSources != null && validFundingSources.Count == 0)
                {
                    // This flag is reset to false at the start of each successful load, so only
                    // the current list decides it.
                    DefaultFundingSourceError = true;
                }

                ValidFundingSources = validFundingSources;

                // If several valid sources are flagged as default, the first in server order wins.
                DefaultFundingSource = ValidFundingSources.FirstOrDefault(x => x.DefaultDestination);

                if (DefaultFundingSource != null)
                {
                    // If the default account is invalid or removed it should fail, which is why the null check isn't nested in defaultFundingSource != null
                    if (DefaultFundingSource.Status.HasValue && DefaultFundingSource.Status.Value == MoneyTransferFundingSourceStatus.Invalid)
                    {
                        DefaultFundingSourceError = true;
                    }
                }
                else
                {
                    DefaultFundingSourceError = true;
                }

                // True only means the load worked; callers must check DefaultFundingSourceError on
                // its own.
                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Finds the valid funding source used by the newest transfer. It keeps transfers whose
        /// SourceFundingSourceId belongs to a valid source, orders them newest first by
        /// CreatedWhen, and stores the first one's source in MostRecentFundingSource.
        /// </summary>
        public bool GetMostRecentFundingSource()
        {
            // These early returns leave MostRecentFundingSource untouched, so a value from an
            // earlier call remains.
            if (ValidFundingSources == null || ValidFundingSources.Count <= 0 || Transfers == null || Transfers.Count <= 0)
                return false;

            List<int> validFundingSourceIds = ValidFundingSources.Select(x => x.Id).ToList();

            // Example: valid ids [4, 7], with transfers from source 7 at time 1, from 4 at time 2
            // and from removed source 9 at time 3. Source 9 is dropped before ordering, so source
            // 4 is chosen.
            List<GetMoneyTransferResponse> transfers = Transfers.Where(x => validFundingSourceIds.Contains(x.SourceFundingSourceId)).ToList().OrderByDescending(x => x.CreatedWhen).ToList();

            GetMoneyTransferResponse mostRecentTransfer = transfers.FirstOrDefault();

            // Reached when no transfer came from a valid source.
            if (mostRecentTransfer == null)
                return false;

            MostRecentFundingSource = ValidFundingSources.FirstOrDefault(x => x.Id == mostRecentTransfer.SourceFundingSourceId);

            return true;
        }

        /// <summary>
        /// Loads Transfers, the list GetMostRecentFundingSource searches.
        /// </summary>
        public async Task<bool> GetMoneyTransfers()
        {
            ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError> result =
                await _moneyTransferApiService
                    .GetTransfersAsync()
                    .ConfigureAwait(false);

            return HandleGetTransfersResults(result);
        }

        /// <summary>
        /// Wallet transfers go to WalletTransfers, apart from Transfers, so
        /// GetMostRecentFundingSource never considers them.
        /// </summary>
        public async Task<bool> GetWalletTransfers()
        {
            ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError> result =
                await _moneyTransferApiService
                    .GetWalletTransfersAsync()
                    .ConfigureAwait(false);

            return HandleGetWalletTransfersResults(result);
        }

        /// <summary>
        /// Transfers is replaced only on success; a failed reload keeps the previous list.
        /// </summary>
        private bool HandleGetTransfersResults(ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                Transfers = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// A failed result keeps the previous WalletTransfers and returns false.
        /// </summary>
        private bool HandleGetWalletTransfersResults(ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                WalletTransfers = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetMoneyRequests()
        {
            ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError> result =
                await _moneyTransferApiService
                    .GetTransferRequestsAsync()
                    .ConfigureAwait(false);

            return HandleGetRequestsResults(result);
        }

        /// <summary>
        /// A failed result keeps the previous Requests and returns false.
        /// </summary>
        private bool HandleGetRequestsResults(ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                Requests = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        public async Task<bool> GetScheduledPayments()
        {
            ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError> result =
                await _moneyTransferApiService
                    .GetScheduledPaymentsAsync()
                    .ConfigureAwait(false);

            return HandleGetScheduledPaymentsResults(result);
        }

        /// <summary>
        /// A failed result keeps the previous ScheduledPayments and returns false.
        /// </summary>
        private bool HandleGetScheduledPaymentsResults(ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                ScheduledPayments = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Asks whether the latest terms of type TosType.MoneyDwolla are accepted. The answer goes
        /// to DwollaTosAccepted; the return value only reports whether the request worked, not the
        /// acceptance itself.
        /// </summary>
        public async Task<bool> GetDwollaTosAccepted()
        {
            ApiRequestResult<BooleanApiResult> result =
                await _termsOfServiceApiService
                .HasAcceptedLatestTosTypeAsync((int)TosType.MoneyDwolla
                )
                .ConfigureAwait(false);

            return HandleGetDwollaTosAcceptedResults(result);
        }

        private bool HandleGetDwollaTosAcceptedResults(ApiRequestResult<BooleanApiResult> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                // The result's Value is a BooleanApiResult wrapper, and its own Value holds the
                // flag.
                DwollaTosAccepted = result.Value.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Loads the latest terms document of the same type into DwollaTos.
        /// </summary>
        public async Task<bool> GetDwollaTos()
        {
            ApiRequestResult<ALRITRA.Core.Models.TermsOfService.TermsOfService> result =
                await _termsOfServiceApiService
                .GetLatestTosTypeAsync((int)TosType.MoneyDwolla
                )
                .ConfigureAwait(false);

            return HandleGetDwollaTosResults(result);
        }

        private bool HandleGetDwollaTosResults(ApiRequestResult<ALRITRA.Core.Models.TermsOfService.TermsOfService> result)
        {
            try
            {
                if (!result.Success)
                {
                    return false;
                }

                DwollaTos = result.Value;

                return true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Accepts the terms with the given id and reports only success. No model property changes,
        /// so DwollaTosAccepted keeps its old value until GetDwollaTosAccepted runs again.
        /// </summary>
        public async Task<bool> AcceptDwollaTos(int tosId)
        {
            ApiRequestResult result =
                await _termsOfServiceApiService
                .AcceptTosIdAsync(tosId)
                .ConfigureAwait(false);

            return HandleAcceptDwollaTosResults(result);
        }

        /// <summary>
        /// Static because it reads nothing from the instance.
        /// </summary>
        private static bool HandleAcceptDwollaTosResults(ApiRequestResult result)
        {
            try
            {
                return result.Success;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                return false;
            }
        }

        /// <summary>
        /// Returns the service result unchanged and stores nothing in the model, so callers inspect
        /// the result themselves.
        /// </summary>
        public async Task<ResponseVerifyFundingSourceMicroDepositResult> VerifyMicroDeposit(RequestsVerifyMicroDepositRequest request)
        {
            ResponseVerifyFundingSourceMicroDepositResult result = await _moneyTransferApiService
                .VerifyMicroDepositAsync(request)
                .ConfigureAwait(false);

            return result;
        }
    }
}
