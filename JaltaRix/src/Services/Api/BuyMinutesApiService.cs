/*
 * Wraps two V1 calls on the BuyMinutes controller: one lists the add-on minute plans, and one
 * posts a purchase of a plan. Neither method lets an exception escape; the helper turns it into a
 * failed result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.Models.ApiVersions;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Services.Api
{
    public class BuyMinutesApiService
    {
        private readonly BaseApiService _baseApiService;

        public BuyMinutesApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<List<CallAddonMinutesPlan>>> GetCallAddonMinutesPlansAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<List<CallAddonMinutesPlan>>((int)ApiVersion.V1, "BuyMinutes", "GetCallAddonMinutesPlans");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<CallAddonMinutesPlan>>(e);
            }
        }

        /// <summary>
        /// Posts to the controller root with an empty action name, sending the plan item ID, order
        /// ID and card token in the body. The result carries no data, so callers only learn whether
        /// the purchase succeeded.
        /// </summary>
        public async Task<ApiRequestResult> BuyMinutesAsync(int planItemID, string orderID, string cardToken)
        {
            try
            {
                return await _baseApiService.PostAsync((int)ApiVersion.V1, "BuyMinutes", string.Empty, new BuyMinutesParam()
                {
                    PlanItemID = planItemID,
                    OrderID = orderID,
                    CardToken = cardToken,
                });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }
    }
}
