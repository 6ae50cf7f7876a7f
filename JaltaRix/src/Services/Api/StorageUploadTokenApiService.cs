/*
 * Requests a storage upload token by posting the given request to the V1 "StorageUploadToken"
 * controller with a 60,000 timeout. The action name is empty, so the route is the controller
 * alone. Any exception becomes an ApiRequestResult<StorageUploadTokenResult> through
 * ApiServiceExceptionHelper instead of propagating.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Storage;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class StorageUploadTokenApiService
    {
        private readonly BaseApiService _baseApiService;

        public StorageUploadTokenApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<StorageUploadTokenResult>> GetStorageUploadTokenAsync(StorageUploadTokenRequest request)
        {
            try
            {
                return await _baseApiService.PostAsync<StorageUploadTokenResult>(APIVersion.V1, "StorageUploadToken", string.Empty, request, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<StorageUploadTokenResult>(e);
            }
        }
    }
}
