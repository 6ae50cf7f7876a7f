/*
 * Asks the server to produce reports. The calendar, info library, conversation and money transfer
 * reports go to V1 endpoints with the address in an "Email" field and the same trailing arguments.
 * The call reports send a CallReportParam or SingleCallReportParam DTO to V2 endpoints. Each
 * method returns an ApiRequestResult with no value, and an exception during the call is passed to
 * ApiServiceExceptionHelper instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class ReportApiService
    {
        /// <summary>
        /// Shared transport given by the constructor; this class keeps no other state.
        /// </summary>
        readonly BaseApiService _baseApiService;

        public ReportApiService(BaseApiService baseApiService)
        {
            this._baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult> SendCalendarReportRequestAsync(string emailTo)
        {
            try
            {
                // The address goes in a string dictionary under "Email"; 60000 and true fill the
                // trailing positions, and the same values are used by the next three report
                // methods.
                return await this._baseApiService.PostAsync(APIVersion.V1, "calendarReport", string.Empty, null, null, new Dictionary<string, string>
                {
                    {"Email", emailTo },
                }, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendInfoLibraryReportRequestAsync(string emailTo)
        {
            try
            {
                // Same request as the calendar report, sent to the infoLibraryReport controller.
                return await this._baseApiService.PostAsync(APIVersion.V1, "infoLibraryReport", string.Empty, null, null, new Dictionary<string, string>
                {
                    {"Email", emailTo },
                }, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> GetRecordRequestResponseAsync(string emailTo)
        {
            try
            {
                // Despite the method name, this posts a conversationReport request for the given
                // address, not a record request.
                return await this._baseApiService.PostAsync(APIVersion.V1, "conversationReport", string.Empty, null, null, new Dictionary<string, string>
                {
                    {"Email", emailTo },
                }, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendPaymentsReportRequestAsync(string emailTo)
        {
            try
            {
                // Same request shape again, sent to the moneyTransferReport controller.
                return await this._baseApiService.PostAsync(APIVersion.V1, "moneyTransferReport", string.Empty, null, null, new Dictionary<string, string>
                {
                    {"Email", emailTo }
                }, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendCallReportAsync(string toEmail, bool includeTranscripts)
        {
            try
            {
                // Covers all calls: the DTO carries only the address and the transcript flag, and
                // no call ID.
                var requestDto = new CallReportParam()
                {
                    IncludeTranscripts = includeTranscripts,
                    ToEmail = toEmail
                };

                // The DTO goes in the fourth position, the dictionaries and file are null, and
                // 30000 is passed, unlike the 60000 used by the V1 reports.
                return await this._baseApiService.PostAsync(APIVersion.V2, "CallReport", string.Empty, requestDto, null, null, null, 30000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendSingleCallReportAsync(int callLogItemId, string toEmail, bool includeTranscripts)
        {
            try
            {
                // The call log item ID picks the one call to report on.
                var requestDto = new SingleCallReportParam()
                {
                    IncludeTranscripts = includeTranscripts,
                    ToEmail = toEmail,
                    CallLogItemID = callLogItemId
                };

                // Posts to the SingleCallReport controller.
                return await this._baseApiService.PostAsync(APIVersion.V2, "SingleCallReport", string.Empty, requestDto, null, null, null, 30000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendSingleVideoCallReportAsync(int callLogItemId, string toEmail, bool includeTranscripts)
        {
            try
            {
                var requestDto = new SingleCallReportParam()
                {
                    IncludeTranscripts = includeTranscripts,
                    ToEmail = toEmail,
                    CallLogItemID = callLogItemId
                };

                // Same DTO as the single call report, sent to SingleVideoCallReport.
                return await this._baseApiService.PostAsync(APIVersion.V2, "SingleVideoCallReport", string.Empty, requestDto, null, null, null, 30000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<ApiRequestResult> SendSingleVideoVoicemailReportAsync(int callLogItemId, string toEmail, bool includeTranscripts)
        {
            try
            {
                var requestDto = new SingleCallReportParam()
                {
                    IncludeTranscripts = includeTranscripts,
                    ToEmail = toEmail,
                    CallLogItemID = callLogItemId
                };

                // Despite the video in its name, this method posts to the SingleVoicemailReport
                // controller with the same DTO shape.
                return await this._baseApiService.PostAsync(APIVersion.V2, "SingleVoicemailReport", string.Empty, requestDto, null, null, null, 30000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }
    }
}
