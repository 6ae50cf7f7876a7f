/*
 * Posts purchase receipt data to two V1 endpoints through the shared BaseApiService. Each endpoint
 * is addressed by controller name only, with an empty action, and uses a 60,000 timeout and a bool
 * payload in the result. Exceptions from either call are converted to an ApiRequestResult<bool> by
 * ApiServiceExceptionHelper, so callers never see them thrown.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Purchases.Requests;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class StoreReceiptApiService
    {
        private readonly BaseApiService _baseApiService;

        public StoreReceiptApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<bool>> CreateStoreReceiptAsync(StoreReceiptRequest request)
        {
            try
            {
                return await _baseApiService.PostAsync<bool>(APIVersion.V1, "StoreReceipt", string.Empty, request, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<bool>(e);
            }
        }

        /// <summary>
        /// Targets the separate "LogReceiptRestore" controller rather than "StoreReceipt", with its
        /// own request type but the same bool result and timeout.
        /// </summary>
        public async Task<ApiRequestResult<bool>> LogReceiptRestoreAsync(LogReceiptRestoreRequest request)
        {
            try
            {
                return await _baseApiService.PostAsync<bool>(APIVersion.V1, "LogReceiptRestore", string.Empty, request, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<bool>(e);
            }
        }
    }
}
