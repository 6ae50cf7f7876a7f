/*
 * Reads and records terms-of-service acceptance against the V1 "TermsOfService" controller: two
 * GETs take a terms type as a query parameter, and a PUT takes a specific terms id. All three pass
 * the timeout 60,000 positionally and turn exceptions into results through
 * ApiServiceExceptionHelper. The accept call returns the non-generic ApiRequestResult because it
 * reads no payload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Models.TermsOfService;

namespace JaltaRix.Services.Api
{
    public class TermsOfServiceApiService
    {
        private readonly BaseApiService _baseApiService;
        public TermsOfServiceApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<BooleanApiResult>> HasAcceptedLatestTosTypeAsync(int tosType)
        {
            try
            {
                // The query key comes from nameof(tosType), so it is the literal "tosType";
                // renaming the parameter would change the key sent to the server.
                return await _baseApiService.GetAsync<BooleanApiResult>(APIVersion.V1, "TermsOfService", "HasUserAcceptedLatest", new Dictionary<string, object>()
                {
                    {nameof(tosType), tosType}
                }, 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<BooleanApiResult>(e);
            }
        }

        public async Task<ApiRequestResult<TermsOfService>> GetLatestTosTypeAsync(int tosType)
        {
            try
            {
                // Same query construction as the check above, against "GetLatestToS", with the
                // response deserialised as TermsOfService.
                return await _baseApiService.GetAsync<TermsOfService>(APIVersion.V1, "TermsOfService", "GetLatestToS", new Dictionary<string, object>()
                {
                    {nameof(tosType), tosType}
                }, 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<TermsOfService>(e);
            }
        }

        public async Task<ApiRequestResult> AcceptTosIdAsync(int termsOfServiceID)
        {
            try
            {
                // The body is null cast to object so the compiler has a concrete body type to bind
                // PutAsync with. The id travels only in the query string, under the key
                // "termsOfServiceID".
                return await _baseApiService.PutAsync(APIVersion.V1, "TermsOfService", "AcceptTermsOfService", (object)null, queryParameters: new Dictionary<string, object>()
                {
                    {nameof(termsOfServiceID), termsOfServiceID }
                }, 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }
    }
}
