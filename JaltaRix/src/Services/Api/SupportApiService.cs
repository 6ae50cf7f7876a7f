/*
 * Submits a support request by posting the CreateTicketAppRequest to the V2 "Support/CreateTicket"
 * endpoint with a 60,000 timeout. The payload type is object, so no response shape is imposed.
 * Exceptions come back as an ApiRequestResult<object> from ApiServiceExceptionHelper.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Support.Requests;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class SupportApiService
    {
        private readonly BaseApiService _baseApiService;

        public SupportApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<object>> CreateTicketAsync(CreateTicketAppRequest param)
        {
            try
            {
                return await _baseApiService.PostAsync<object>(APIVersion.V2, "Support", "CreateTicket", param, timeout: 1 * 60 * 1000);
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }
    }
}
