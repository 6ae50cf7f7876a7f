/*
 * Requests the current Braintree customer record through the shared BaseApiService with a GET on
 * "Braintree"/"GetCustomer". Any exception is turned into an ApiRequestResult by
 * ApiServiceExceptionHelper, so callers inspect the result instead of catching.
 */
using System;

using System.Threading.Tasks;

using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Subscription;
using ALRITRA.Core.DTOs.Subscription.Results;

namespace JaltaRix.Services.Api
{
    public class BraintreeApiService
    {
        private readonly BaseApiService _baseApiService;

        public BraintreeApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<CustomerResult>> GetBraintreeCustomerAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<CustomerResult>(1, "Braintree", "GetCustomer");
            }
            catch (Exception ex)
            {
                return ApiServiceExceptionHelper.HandleException<CustomerResult>(ex);
            }
        }

    }
}
