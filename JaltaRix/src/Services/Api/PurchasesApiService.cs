/*
 * Records a store purchase on the server through the Purchases/InsertPurchase endpoint at version
 * 2. The string overload builds the request from a transaction ID and the platform, then calls the
 * DTO overload, which catches exceptions and turns them into results.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Purchases.Requests;
using ALRITRA.Core.DTOs.Purchases.Results;
using ALRITRA.Core.Models.Purchases;

namespace JaltaRix.Services.Api
{
    public class PurchasesApiService
    {
        readonly BaseApiService _baseApiService;

        public PurchasesApiService(BaseApiService baseApiService)
        {
            this._baseApiService = baseApiService;
        }

        public async Task<InsertPurchaseResult> InsertPurchaseAsync(InsertPurchaseRequest request)
        {
            try
            {
                // Any exception is converted by ApiServiceExceptionHelper into an
                // InsertPurchaseResult, so callers of either overload get a result object back.
                return await _baseApiService.PostV2Async<InsertPurchaseResult, InsertPurchaseError>(2, "Purchases", "InsertPurchase", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<InsertPurchaseResult, InsertPurchaseError>(e);
            }
        }

        public async Task<InsertPurchaseResult> InsertPurchaseAsync(string transactionID)
        {
            // Source is set to PurchaseSource.iOSApp whatever the platform is; only StoreType
            // depends on the runtime platform below.
            var request = new InsertPurchaseRequest()
            {
                TransactionID = transactionID,
                Source = PurchaseSource.iOSApp
            };

            // On iOS the store is Itunes and on Android it is GooglePlay; on any other platform
            // StoreType keeps its default value.
            if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                request.StoreType = StoreType.Itunes;

            if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                request.StoreType = StoreType.GooglePlay;

            // Has no try block of its own; failures during the request are handled inside the
            // overload it calls.
            return await this.InsertPurchaseAsync(request);
        }
    }
}
