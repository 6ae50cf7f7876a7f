/*
 * Posts App Store receipt data to the backend through the shared BaseApiService. One call
 * validates a receipt together with its transaction ID, and the other sends the receipt alone to
 * the refresh endpoint. Both return exceptions as an ApiRequestResult from
 * ApiServiceExceptionHelper rather than throwing them.
 */
using System;
using System.Threading.Tasks;

using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Subscription.Requests;

namespace JaltaRix.Services.Api
{
    public class iTunesApiService
    {
        private readonly BaseApiService _baseApiService;

        public iTunesApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult> ValidateReceiptAsync(
            int? userId,
            string userEmail,
            string transactionID,
            string receiptData)
        {
            try
            {
                return await _baseApiService.PostAsync(1, "iTunesReceipt", string.Empty, new ReceiptVerifyParam() { TransactionID = transactionID, ReceiptData = receiptData });
            }
            catch (Exception ex)
            {
                return ApiServiceExceptionHelper.HandleException(ex);
            }
        }
        public async Task<ApiRequestResult> GetReceiptRefreshResponseAsync(string receiptData, int? userId)
        {
            try
            {
                // Only ReceiptData is set here; TransactionID keeps its default in the posted
                // ReceiptVerifyParam.
                return await _baseApiService.PostAsync(1, "iTunesReceiptRefresh", string.Empty, new ReceiptVerifyParam() { ReceiptData = receiptData });
            }
            catch (Exception ex)
            {
                return ApiServiceExceptionHelper.HandleException(ex);
            }
        }
    }
}
