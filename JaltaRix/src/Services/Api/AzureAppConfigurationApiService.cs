/*
 * Fetches three lists from the AzureAppConfiguration controller on the V1 API: forbidden filename
 * characters, forbidden file extensions and the MIME types accepted on Android. Each method is the
 * same parameterless GET, differing only in the action name. The payload is typed as object, so
 * callers must interpret its shape, and exceptions come back as an error result instead of
 * propagating.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.ApiVersions;

namespace JaltaRix.Services.Api
{
    public class AzureAppConfigurationApiService
    {
        private readonly BaseApiService _baseApiService;

        public AzureAppConfigurationApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<object>> GetForbiddenFilenameCharacters()
        {
            try
            {
                return await _baseApiService.GetAsync<object>((int)ApiVersion.V1, "AzureAppConfiguration", "GetForbiddenFilenameCharacters");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }

        public async Task<ApiRequestResult<object>> GetForbiddenFileExtentions()
        {
            try
            {
                // The action string is sent exactly as written, so renaming the method does not
                // change the requested route.
                return await _baseApiService.GetAsync<object>((int)ApiVersion.V1, "AzureAppConfiguration", "GetForbiddenFileExtentions");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }

        public async Task<ApiRequestResult<object>> GetAcceptedMIME_Android()
        {
            try
            {
                return await _baseApiService.GetAsync<object>((int)ApiVersion.V1, "AzureAppConfiguration", "GetAcceptedMIME_Android");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }
    }
}
