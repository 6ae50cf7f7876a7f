/*
 * Exposes the server's "MoneyTransfer" endpoints as typed async methods. Each method calls the one
 * injected BaseApiService with APIVersion.V2, the controller name "MoneyTransfer", an action name,
 * and optionally query parameters, a request body, a file or a timeout. There are two result
 * styles. The older style uses GetAsync or PostAsync and returns ApiRequestResult<TResponse,
 * TError>. The newer style uses GetV2Async or PostV2Async and returns a dedicated result type. In
 * both styles, an exception thrown while awaiting the call is handed to the matching
 * ApiServiceExceptionHelper method, and whatever that returns becomes the method's result. The
 * class keeps no state of its own beyond the service reference, so its methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Constants;
using JaltaRix.Helpers;
using ALRITRA.Core;
using ALRITRA.Core.DTO.Dwolla.Request;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.ThirdParty.Dwolla;
using Xamarin.Forms.Internals;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
	/// <summary>
	/// Stateless facade over BaseApiService. Adding an endpoint means copying one of the two
	/// patterns below and keeping the response type, the error type and the exception handler type
	/// arguments identical, so the catch block yields the same result type as the try block.
	/// </summary>
	public class MoneyTransferApiService
	{
		/// <summary>
		/// Set once in the constructor and never reassigned; every request in this class goes
		/// through it.
		/// </summary>
		private readonly BaseApiService _baseApiService;

        /// <summary>
        /// Stores the given service as is; any configuration such as base address or authentication
        /// comes from that instance.
        /// </summary>
        public MoneyTransferApiService(BaseApiService baseApiService)
		{
            _baseApiService = baseApiService;
        }
		/// <summary>
		/// Parameterless GET to "GetCustomer". The awaited result is returned unchanged, so success
		/// or a GetCustomerError comes straight from BaseApiService.
		/// </summary>
		public async Task<ApiRequestResult<GetMoneyTransferCustomerResponse, GetCustomerError>> GetCustomerAsync()
		{
			try
			{
				var apiResult = await _baseApiService.GetAsync<GetMoneyTransferCustomerResponse, GetCustomerError>(APIVersion.V2, "MoneyTransfer", "GetCustomer");

				return apiResult;
			}
			catch (Exception e)
			{
				// Catches every exception type, so a failed request surfaces as an
				// ApiRequestResult built by the helper rather than as a thrown exception from this
				// method.
				return ApiServiceExceptionHelper.HandleException<GetMoneyTransferCustomerResponse, GetCustomerError>(e);
			}
		}

        /// <summary>
        /// Same pattern as GetCustomerAsync, but the response is a list of funding sources,
        /// deserialized by BaseApiService into List&lt;GetMoneyTransferFundingSourceResponse&gt;.
        /// </summary>
        public async Task<ApiRequestResult<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError>> GetFundingSourcesAsync()
        {
            try
            {
                var fundingSources = await _baseApiService.GetAsync<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError>(APIVersion.V2, "MoneyTransfer", "GetFundingSources");

                return fundingSources;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError>(e);
            }
        }

        public async Task<ApiRequestResult<GetFundingSourceDependenciesResponse, GetFundingSourceDependenciesError>> GetFundingSourceDependenciesAsync(int fundingSourceId)
        {
            try
            {
                // The id is sent as a query parameter under the key "fundingSourceId". The key
                // string is sent verbatim, so renaming it changes the request the server receives.
                var dependencies = await _baseApiService.GetAsync<GetFundingSourceDependenciesResponse, GetFundingSourceDependenciesError>(APIVersion.V2, "MoneyTransfer",
                    "GetFundingSourceDependencies", new Dictionary<string, object>() { { "fundingSourceId", fundingSourceId } });

                return dependencies;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetFundingSourceDependenciesResponse, GetFundingSourceDependenciesError>(e);
            }
        }

        /// <summary>
        /// The first of four link token calls. All four share GetLinkTokenResponse and
        /// GetLinkTokenError and differ only in the action name and whether a funding source id is
        /// sent.
        /// </summary>
        public async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenAsync()
		{
			try
			{
				var response = await _baseApiService.GetAsync<GetLinkTokenResponse, GetLinkTokenError>(APIVersion.V2, "MoneyTransfer", "GetLinkToken");

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<GetLinkTokenResponse, GetLinkTokenError>(e);
			}
		}

		/// <summary>
		/// Same as GetLinkTokenAsync except for the "GetLinkTokenForExpressPay" action; no
		/// parameters are sent.
		/// </summary>
		public async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForExpressPayAsync()
		{
			try
			{
				var response = await _baseApiService.GetAsync<GetLinkTokenResponse, GetLinkTokenError>(APIVersion.V2, "MoneyTransfer", "GetLinkTokenForExpressPay");

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<GetLinkTokenResponse, GetLinkTokenError>(e);
			}
		}

		/// <summary>
		/// Sends fundingSourceId to "GetLinkTokenForUpdateMode". The token is tied to an existing
		/// funding source instead of a new link.
		/// </summary>
		public async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForUpdateModeAsync(int fundingSourceId)
		{
			try
			{
				var response = await _baseApiService.GetAsync<GetLinkTokenResponse, GetLinkTokenError>(APIVersion.V2, "MoneyTransfer", "GetLinkTokenForUpdateMode",
                    new Dictionary<string, object>() { { "fundingSourceId", fundingSourceId } });

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<GetLinkTokenResponse, GetLinkTokenError>(e);
			}
		}

        /// <summary>
        /// Like the update mode variant, it passes fundingSourceId, but it calls the
        /// "GetLinkTokenForVerifyMicrodeposits" action.
        /// </summary>
        public async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForVerifyMicrodepositsAsync(int fundingSourceId)
        {
            try
            {
                var response = await _baseApiService.GetAsync<GetLinkTokenResponse, GetLinkTokenError>(APIVersion.V2, "MoneyTransfer", "GetLinkTokenForVerifyMicrodeposits",
                    new Dictionary<string, object>() { { "fundingSourceId", fundingSourceId } });

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetLinkTokenResponse, GetLinkTokenError>(e);
            }
        }

        /// <summary>
        /// Parameterless GET to "GetIavToken". It has its own response and error types, separate
        /// from the link token calls above.
        /// </summary>
        public async Task<ApiRequestResult<GetIavTokenResponse, GetIavTokenError>> GetIavTokenAsync()
		{
			try
			{
				var response = await _baseApiService.GetAsync<GetIavTokenResponse, GetIavTokenError>(APIVersion.V2, "MoneyTransfer", "GetIavToken");

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<GetIavTokenResponse, GetIavTokenError>(e);
			}
		}

		/// <summary>
		/// Returns the scheduled payments as a list inside an ApiRequestResult, with
		/// GetScheduledPaymentsError as the failure type.
		/// </summary>
		public async Task<ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError>> GetScheduledPaymentsAsync()
		{
			try
			{
				var scheduledPayments = await _baseApiService.GetAsync<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError>(APIVersion.V2, "MoneyTransfer", "GetScheduledPayments");

				return scheduledPayments;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError>(e);
			}
		}

		/// <summary>
		/// Shares the list element type with GetWalletTransfersAsync; only the action name and the
		/// error type differ.
		/// </summary>
		public async Task<ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError>> GetTransfersAsync()
		{
			try
			{
				var transfers = await _baseApiService.GetAsync<List<GetMoneyTransferResponse>, GetTransfersError>(APIVersion.V2, "MoneyTransfer", "GetTransfers");

				return transfers;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<GetMoneyTransferResponse>, GetTransfersError>(e);
			}
		}

		/// <summary>
		/// Calls "GetWalletTransfers" and reports failures as GetTransfersToWalletError instead of
		/// GetTransfersError.
		/// </summary>
		public async Task<ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError>> GetWalletTransfersAsync()
		{
			try
			{
				var transfers = await _baseApiService.GetAsync<List<GetMoneyTransferResponse>, GetTransfersToWalletError>(APIVersion.V2, "MoneyTransfer", "GetWalletTransfers");

				return transfers;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<GetMoneyTransferResponse>, GetTransfersToWalletError>(e);
			}
		}

		public async Task<ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError>> GetTransferRequestsAsync()
		{
			try
			{
				var requests = await _baseApiService.GetAsync<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError>(APIVersion.V2, "MoneyTransfer", "GetTransferRequests");

				return requests;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError>(e);
			}
		}

		/// <summary>
		/// The amount parameter is sent under the query key "transfer", not "amount". For example,
		/// a call with 25 sends transfer=25 in whatever format BaseApiService gives a decimal.
		/// </summary>
		public async Task<ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError>> GetPaymentTotalAsync(decimal amount)
		{
			try
			{
				var response = await _baseApiService.GetAsync<GetPaymentTotalResponse, GetPaymentTotalError>(APIVersion.V2, "MoneyTransfer", "GetPaymentTotal",
					new Dictionary<string, object> { { "transfer", amount } });

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<GetPaymentTotalResponse, GetPaymentTotalError>(e);
			}
		}

		/// <summary>
		/// This is the first method in the newer style. It returns
		/// UpdateTransferRequestViewedResult directly, and the error type is supplied only as a
		/// type argument. Although the name says update, the request is issued through GetV2Async
		/// with requestId as a query parameter.
		/// </summary>
		public async Task<UpdateTransferRequestViewedResult> UpdateTransferRequestViewedAsync(int requestId)
		{
			try
			{
				var response = await _baseApiService.GetV2Async<UpdateTransferRequestViewedResult, UpdateTransferRequestViewedError>(APIVersion.V2, "MoneyTransfer", "UpdateTransferRequestViewed",
					new Dictionary<string, object> { { "requestId", requestId } });

				return response;
			}
			catch (Exception e)
			{
				// The V2 helper builds an UpdateTransferRequestViewedResult from the exception, so
				// callers see one result type on both the success path and the failure path.
				return ApiServiceExceptionHelper.HandleExceptionV2<UpdateTransferRequestViewedResult, UpdateTransferRequestViewedError>(e);
			}
		}

		/// <summary>
		/// Parameterless V2 GET to "GetLatestCustomerDocument". Failures are typed as
		/// GetMoneyTransferCustomerDocumentError.
		/// </summary>
		public async Task<GetMoneyTransferCustomerDocumentResult> GetLatestCustomerDocumentAsync()
		{
			try
			{
				var response = await _baseApiService.GetV2Async<GetMoneyTransferCustomerDocumentResult, GetMoneyTransferCustomerDocumentError>(APIVersion.V2, "MoneyTransfer", "GetLatestCustomerDocument");

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetMoneyTransferCustomerDocumentResult, GetMoneyTransferCustomerDocumentError>(e);
			}
		}

        /// <summary>
        /// Parameterless V2 GET. Note that the error type argument is GetCoparentStateError, not a
        /// name derived from the method.
        /// </summary>
        public async Task<GetCoparentAccountStateResult> GetCoparentAccountStateAsync()
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetCoparentAccountStateResult, GetCoparentStateError>(APIVersion.V2, "MoneyTransfer", "GetCoparentAccountState");

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetCoparentAccountStateResult, GetCoparentStateError>(e);
            }
        }

        /// <summary>
        /// The first of four calls that share GetMoneyTransferNotificationLogResult and
        /// GetNotificationLogError. They differ in action name and whether a requestId is sent.
        /// </summary>
        public async Task<GetMoneyTransferNotificationLogResult> GetCoparentNotifyLastSentAsync()
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(APIVersion.V2, "MoneyTransfer", "GetCoparentNotifyLastSent");

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(e);
            }
        }

        /// <summary>
        /// Sends requestId to "GetRequestReminderLastSent" and returns the same notification log
        /// result as the coparent variants.
        /// </summary>
        public async Task<GetMoneyTransferNotificationLogResult> GetRequestReminderLastSentAsync(int requestId)
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(APIVersion.V2, "MoneyTransfer", "GetRequestReminderLastSent",
                    new Dictionary<string, object> { { "requestId", requestId } });

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(e);
            }
        }

        /// <summary>
        /// Like GetCoparentNotifyLastSentAsync, it sends no parameters, but it calls the
        /// "NotifyCoparentNotVerified" action through a GET.
        /// </summary>
        public async Task<GetMoneyTransferNotificationLogResult> NotifyCoparentNotVerifiedAsync()
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(APIVersion.V2, "MoneyTransfer", "NotifyCoparentNotVerified");

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(e);
            }
        }

        /// <summary>
        /// Sends requestId to "NotifyCoparentRequest" through a GET and returns a notification log
        /// result.
        /// </summary>
        public async Task<GetMoneyTransferNotificationLogResult> NotifyCoparentRequestAsync(int requestId)
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(APIVersion.V2, "MoneyTransfer", "NotifyCoparentRequest",
                    new Dictionary<string, object> { { "requestId", requestId } });

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(e);
            }
        }

        public async Task<GetNewTransferCountResponse> GetNewTransferCountAsync()
        {
            try
            {
                // Passes null for the query parameters and a positional true as the fifth
                // argument. No other call in this class sets that argument, and its meaning is
                // defined by GetV2Async.
                var response = await _baseApiService.GetV2Async<GetNewTransferCountResponse, GetNewTransferCountError>(APIVersion.V2, "MoneyTransfer", "GetNewTransferCount", null, true);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetNewTransferCountResponse, GetNewTransferCountError>(e);
            }
        }

		/// <summary>
		/// Parameterless V2 GET to "GetBalance". Errors are typed as GetBalanceResultError.
		/// </summary>
		public async Task<GetBalanceResult> GetBalanceAsync()
		{
			try
			{
				var response = await _baseApiService.GetV2Async<GetBalanceResult, GetBalanceResultError>(APIVersion.V2, "MoneyTransfer", "GetBalance");

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetBalanceResult, GetBalanceResultError>(e);
			}
		}

        /// <summary>
        /// Parameterless V2 GET to "GetTransferFees", returning GetTransferFeesResult.
        /// </summary>
        public async Task<GetTransferFeesResult> GetTransferFeesAsync()
        {
            try
            {
                var response = await _baseApiService.GetV2Async<GetTransferFeesResult, GetTransferFeesError>(APIVersion.V2, "MoneyTransfer", "GetTransferFees");

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetTransferFeesResult, GetTransferFeesError>(e);
            }
        }

		/// <summary>
		/// The first POST in the older style; the request DTO is passed as the body. The action
		/// called is "CreateAndVerifyCustomerForApproval", which is longer than the method name
		/// suggests. The response carries an id in MoneyTransferIdResponse.
		/// </summary>
		public async Task<ApiRequestResult<MoneyTransferIdResponse, CreateAndVerifyCustomerError>> CreateAndVerifyCustomerAsync(CreateCustomerRequest requestDto)
		{
			try
			{
				var response = await _baseApiService.PostAsync<MoneyTransferIdResponse, CreateAndVerifyCustomerError>(APIVersion.V2, "MoneyTransfer", "CreateAndVerifyCustomerForApproval", requestDto);

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<MoneyTransferIdResponse, CreateAndVerifyCustomerError>(e);
			}
		}

		/// <summary>
		/// Posts the transfer DTO to "CreateTransfer" and returns the new id wrapped in an
		/// ApiRequestResult with CreateTransferError.
		/// </summary>
		public async Task<ApiRequestResult<MoneyTransferIdResponse, CreateTransferError>> CreateTransferAsync(CreateMoneyTransferRequest requestDto)
		{
			try
			{
				var response = await _baseApiService.PostAsync<MoneyTransferIdResponse, CreateTransferError>(APIVersion.V2, "MoneyTransfer", "CreateTransfer", requestDto);

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<MoneyTransferIdResponse, CreateTransferError>(e);
			}
		}

		/// <summary>
		/// Unlike the other create calls, the success payload is a Money value rather than an id.
		/// </summary>
		public async Task<ApiRequestResult<Money, CreateTransferToWalletError>> CreateTransferToWalletAsync(CreateTransferToWalletRequest requestDto)
		{
			try
			{
				var response = await _baseApiService.PostAsync<Money, CreateTransferToWalletError>(APIVersion.V2, "MoneyTransfer", "CreateTransferToWallet", requestDto);

				return response;
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<Money, CreateTransferToWalletError>(e);
			}
		}

        /// <summary>
        /// The success payload is a plain int. Because the handler is called with the same int type
        /// argument, failures also produce ApiRequestResult&lt;int,
        /// UpdateScheduledPaymentStatusError&gt;.
        /// </summary>
        public async Task<ApiRequestResult<int, UpdateScheduledPaymentStatusError>> UpdateScheduledPaymentStatusAsync(UpdateMoneyTransferScheduledPaymentStatus request)
        {
            try
            {
                var response = await _baseApiService.PostAsync<int, UpdateScheduledPaymentStatusError>(APIVersion.V2, "MoneyTransfer", "UpdateScheduledPaymentStatus", request);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<int, UpdateScheduledPaymentStatusError>(e);
            }
        }

        /// <summary>
        /// The method name says transfer, but the action posted to is "CreateScheduledPayment"; the
        /// result is an int.
        /// </summary>
        public async Task<ApiRequestResult<int, CreateScheduledPaymentError>> CreateScheduledTransferAsync(CreateMoneyTransferScheduledPaymentRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostAsync<int, CreateScheduledPaymentError>(APIVersion.V2, "MoneyTransfer", "CreateScheduledPayment", requestDto);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<int, CreateScheduledPaymentError>(e);
            }
        }

        public async Task<RetryCustomerResult> RetryCustomerAsync(MoneyTransferCustomerRetryRequest requestDto)
        {
            try
            {
                // The first newer-style POST. Every PostV2Async call in this class passes timeout:
                // 60000, while none of the GET or older-style POST calls set a timeout, so those
                // use BaseApiService's default.
                var response = await _baseApiService.PostV2Async<RetryCustomerResult, RetryCustomerError>(APIVersion.V2, "MoneyTransfer", "RetryCustomer", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<RetryCustomerResult, RetryCustomerError>(e);
            }
        }

        /// <summary>
        /// Posts the removal request, with its dependency updates, to "RemoveFundingSource". The
        /// error type name is used as declared elsewhere, so keep that exact spelling when editing.
        /// </summary>
        public async Task<RemoveFundingSourceResult> RemoveFundingSourceAsync(RemoveFundingSourceAndUpdateDependenciesRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostV2Async<RemoveFundingSourceResult, RemoveFundigSourceError>(APIVersion.V2, "MoneyTransfer", "RemoveFundingSource", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<RemoveFundingSourceResult, RemoveFundigSourceError>(e);
            }
        }

        /// <summary>
        /// The method name says default funding source, but the action is
        /// "UpdateDefaultDestinationFundingSource", which sets the destination default.
        /// </summary>
        public async Task<UpdateDefaultDestinationFundingSourceResult> SetDefaultFundingSourceAsync(UpdateDefaultDestinationFundingSourceRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostV2Async<UpdateDefaultDestinationFundingSourceResult, UpdateDefaultDestinationFundingSourceError>(APIVersion.V2, "MoneyTransfer",
                    "UpdateDefaultDestinationFundingSource", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateDefaultDestinationFundingSourceResult, UpdateDefaultDestinationFundingSourceError>(e);
            }
        }

        /// <summary>
        /// Posts the microdeposit verification DTO. The result and error types name the funding
        /// source, while the action is "VerifyMicroDeposit".
        /// </summary>
        public async Task<VerifyFundingSourceMicroDepositResult> VerifyMicroDepositAsync(VerifyMicroDepositRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostV2Async<VerifyFundingSourceMicroDepositResult, VerifyFundingSourceMicroDepositError>(APIVersion.V2, "MoneyTransfer", "VerifyMicroDeposit", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<VerifyFundingSourceMicroDepositResult, VerifyFundingSourceMicroDepositError>(e);
            }
        }

        /// <summary>
        /// Creates a transfer request through the V2 POST path with the 60000 timeout, returning
        /// CreateTransferRequestResult.
        /// </summary>
        public async Task<CreateTransferRequestResult> CreateTransferRequestAsync(CreateMoneyTransferRequestRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostV2Async<CreateTransferRequestResult, CreateTransferRequestError>(APIVersion.V2, "MoneyTransfer", "CreateTransferRequest", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<CreateTransferRequestResult, CreateTransferRequestError>(e);
            }
        }

        /// <summary>
        /// Mirrors CreateTransferRequestAsync but posts to "UpdateTransferRequest" with its own
        /// result and error types.
        /// </summary>
        public async Task<UpdateTransferRequestResult> UpdateTransferRequestAsync(UpdateMoneyTransferRequestRequest requestDto)
        {
            try
            {
                var response = await _baseApiService.PostV2Async<UpdateTransferRequestResult, UpdateTransferRequestError>(APIVersion.V2, "MoneyTransfer", "UpdateTransferRequest", requestDto, timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateTransferRequestResult, UpdateTransferRequestError>(e);
            }
        }

        /// <summary>
        /// Unlike the other POSTs, this one sends no body DTO. The document type goes as a query
        /// parameter and the file goes separately through the file argument.
        /// </summary>
        public async Task<UploadDocumentResult> UploadDocumentAsync(string documentType, string fileName, byte[] fileBytes)
        {
            try
            {
                // The key is "DocumentType" with a capital D, unlike the camel-case keys used
                // elsewhere in this class; it is sent verbatim.
                var queryParams = new Dictionary<string, object>
                {
                    {"DocumentType", documentType},
                };
                // Pairs the file name with its bytes. Item1 is the name and Item2 is the content,
                // which is the shape PostV2Async's file argument takes.
                var fileInfo = new Tuple<string, byte[]>(fileName, fileBytes);

                // Named arguments skip the body parameter entirely and pass only queryParameters,
                // file and timeout.
                var response = await _baseApiService.PostV2Async<UploadDocumentResult, UploadDocumentError>(APIVersion.V2, "MoneyTransfer", "UploadDocument", queryParameters: queryParams, file: fileInfo, timeout: 60000);

                return response;
			}
			catch (Exception e)
			{
                return ApiServiceExceptionHelper.HandleExceptionV2<UploadDocumentResult, UploadDocumentError>(e);
            }
        }

        /// <summary>
        /// Posts with no body, no query parameters and no file, so only the action name
        /// "UpdateExpressIntroLastViewed" tells the server what to record. That action name is
        /// shorter than the method name.
        /// </summary>
        public async Task<UpdateCustomerExpressPayIntroLastViewedResponse> UpdateCustomerExpressPayIntroLastViewedAsync()
        {
            try
            {
                var response = await _baseApiService.PostV2Async<UpdateCustomerExpressPayIntroLastViewedResponse, UpdateCustomerExpressPayIntroLastViewedError>(APIVersion.V2, "MoneyTransfer",
                    "UpdateExpressIntroLastViewed", timeout: 60000);

                return response;
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateCustomerExpressPayIntroLastViewedResponse, UpdateCustomerExpressPayIntroLastViewedError>(e);
            }
        }
    }
}
