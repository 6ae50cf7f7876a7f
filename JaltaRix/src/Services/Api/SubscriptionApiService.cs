/*
 * Fetches a subscription through the V2ApiVersion GET path at version V4_8 with no parameters,
 * returning GetUserSubscriptionResult directly rather than an ApiRequestResult wrapper. On any
 * exception, HandleExceptionV2 builds a result of the same type, so callers check the returned
 * object instead of catching.
 */
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs.Subscription.Results;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class SubscriptionApiService
    {
        private readonly BaseApiService _baseApiService;

        public SubscriptionApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<GetUserSubscriptionResult> GetUserSubscriptionAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetUserSubscriptionResult, GetUserSubscriptionError>(V2ApiVersion.V4_8, "Subscription", "GetUserSubscription");
            }
            catch (System.Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetUserSubscriptionResult, GetUserSubscriptionError>(e);
            }
        }
    }
}
