/*
 * Wraps calling setup, call and voicemail lists, call logs, recordings, transcripts and session
 * creation. Two call styles sit side by side. The Calling controller methods use GetV2Async or
 * PostV2Async, return the result DTO itself, and map exceptions through HandleExceptionV2. The
 * CallLog and Session methods use GetAsync or PostAsync, return ApiRequestResult wrappers, and map
 * exceptions through HandleException. Each version 2 CallLog call and the Session call receive an
 * ApiRequestResult nested inside the outer one, which is unwrapped before it is returned. Lookups
 * by ID, recording SID or search term pass that value in a one-entry dictionary with a 60000
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Enums;
using CallLog = ALRITRA.Core.Models.Calling.CallLog;

namespace JaltaRix.Services.Api
{
    public class CallingApiService
    {
        private readonly BaseApiService _baseApiService;

        /// <summary>
        /// The dependency is stored unchecked. If it is null, each method's own try/catch absorbs
        /// the resulting exception.
        /// </summary>
        public CallingApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        /// <summary>
        /// Returns the DTO directly, not an ApiRequestResult, so success or failure must be read
        /// from GetHasCompleteCallingSetupResult itself. On exception, HandleExceptionV2 builds an
        /// instance of that same type.
        /// </summary>
        public async Task<GetHasCompleteCallingSetupResult> GetHasCompleteCallingSetupAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetHasCompleteCallingSetupResult, GetHasCompleteCallingSetupError>(APIVersion.V2, "Calling", "GetHasCompleteCallingSetup");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetHasCompleteCallingSetupResult, GetHasCompleteCallingSetupError>(e);
            }
        }

        /// <summary>
        /// Same direct-DTO style as the setup check, for the coparent settings action.
        /// </summary>
        public async Task<GetCoparentCallingSettingsResult> GetCoparentCallingSettingsAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetCoparentCallingSettingsResult, GetCoparentCallingSettingsError>(APIVersion.V2, "Calling", "GetCoparentCallingSettings");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetCoparentCallingSettingsResult, GetCoparentCallingSettingsError>(e);
            }
        }

        /// <summary>
        /// GetCallsAsync and GetVoicemailsAsync share the request, result and error types; only the
        /// action name sent differs.
        /// </summary>
        public async Task<GetCallsResult> GetCallsAsync(GetCallsRequest request)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetCallsResult, GetCallsError>(APIVersion.V2, "Calling", "GetCalls", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetCallsResult, GetCallsError>(e);
            }
        }

        /// <summary>
        /// Reuses GetCallsRequest, GetCallsResult and GetCallsError, so callers can treat both
        /// lists the same way.
        /// </summary>
        public async Task<GetCallsResult> GetVoicemailsAsync(GetCallsRequest request)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetCallsResult, GetCallsError>(APIVersion.V2, "Calling", "GetVoicemails", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetCallsResult, GetCallsError>(e);
            }
        }

        /// <summary>
        /// There is no request argument, so the GetV2Async overload without data is used. The
        /// result type is still GetCallsResult.
        /// </summary>
        public async Task<GetCallsResult> GetUnseenVoicemailsAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetCallsResult, GetCallsError>(APIVersion.V2, "Calling", "GetUnseenVoicemails");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetCallsResult, GetCallsError>(e);
            }
        }

        /// <summary>
        /// A parameterless direct-DTO read, paired with SetAllowsVideoCallsAsync below.
        /// </summary>
        public async Task<GetAllowsVideoCallsResult> GetAllowsVideoCallsAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetAllowsVideoCallsResult, GetAllowsVideoCallsError>(APIVersion.V2, "Calling", "GetAllowsVideoCalls");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetAllowsVideoCallsResult, GetAllowsVideoCallsError>(e);
            }
        }

        /// <summary>
        /// The first of the Calling writes, through PostV2Async with the caller's request.
        /// </summary>
        public async Task<CompleteCallingSetupResult> CompleteCallingSetupAsync(CompleteCallingSetupRequest request)
        {
            try
            {
                return await _baseApiService.PostV2Async<CompleteCallingSetupResult, CompleteCallingSetupError>(APIVersion.V2, "Calling", "CompleteCallingSetup", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<CompleteCallingSetupResult, CompleteCallingSetupError>(e);
            }
        }

        /// <summary>
        /// Posts with no request to a different action, but returns CompleteCallingSetupResult and
        /// uses its error type. Callers can therefore handle skipping and completing the same way.
        /// </summary>
        public async Task<CompleteCallingSetupResult> SkipCallingSetupAsync()
        {
            try
            {
                return await _baseApiService.PostV2Async<CompleteCallingSetupResult, CompleteCallingSetupError>(APIVersion.V2, "Calling", "SkipCallingSetup");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<CompleteCallingSetupResult, CompleteCallingSetupError>(e);
            }
        }

        /// <summary>
        /// A direct-DTO write, like the other Calling controller posts.
        /// </summary>
        public async Task<SendCoparentReminderResult> SendCoparentReminderAsync(SendCoparentReminderRequest request)
        {
            try
            {
                return await _baseApiService.PostV2Async<SendCoparentReminderResult, SendCoparentReminderError>(APIVersion.V2, "Calling", "SendCoparentReminder", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<SendCoparentReminderResult, SendCoparentReminderError>(e);
            }
        }

        /// <summary>
        /// The counterpart of GetAllowsVideoCallsAsync, sent as a post with the caller's request.
        /// </summary>
        public async Task<SetAllowsVideoCallsResult> SetAllowsVideoCallsAsync(SetAllowsVideoCallsRequest request)
        {
            try
            {
                return await _baseApiService.PostV2Async<SetAllowsVideoCallsResult, SetAllowsVideoCallsError>(APIVersion.V2, "Calling", "SetAllowsVideoCalls", request);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<SetAllowsVideoCallsResult, SetAllowsVideoCallsError>(e);
            }
        }

        /// <summary>
        /// A version 1 call log read. It uses the single-type ApiRequestResult with no error type
        /// and sends no request data.
        /// </summary>
        public async Task<ApiRequestResult<List<CallLog>>> GetCallLogsAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<List<CallLog>>(APIVersion.V1, "CallLog", "GetCallLogs");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<CallLog>>(e);
            }
        }

        /// <summary>
        /// The ID travels as a dictionary entry keyed "callLogItemID"; for example, 42 becomes the
        /// single pair callLogItemID = 42. The 60000 argument follows positionally, as in the other
        /// lookups.
        /// </summary>
        public async Task<ApiRequestResult<CallLog>> GetCallLogAsync(int callLogItemID)
        {
            try
            {
                // The key string must match the server's parameter name, because the dictionary is
                // built by hand rather than from a typed DTO.
                return await _baseApiService.GetAsync<CallLog>(APIVersion.V1, "CallLog", "GetCallLog", new Dictionary<string, object>()
                {
                    { "callLogItemID", callLogItemID }
                }, 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<CallLog>(e);
            }
        }

        public async Task<ApiRequestResult<ALRITRA.Core.Models.Calling.CallLogRecordingInfo>> GetCallLogRecordingInfoAsync(int callLogItemID)
        {
            try
            {
                // The version 2 CallLog endpoints wrap their payload in another ApiRequestResult,
                // so the outer result's Value is unwrapped and returned. If the outer Value is
                // null, a failed result with the outer error code is returned.
                var result = await _baseApiService.GetAsync<ApiRequestResult<ALRITRA.Core.Models.Calling.CallLogRecordingInfo>>(APIVersion.V2, "CallLog", "GetCallLogRecordingInfo", new Dictionary<string, object>()
                {
                    { "callLogItemID", callLogItemID }
                }, 60000);
                // A non-null inner result is returned as is, even when its own Success is false.
                // For example, if the outer Value is null and the outer code is E, the caller gets
                // a result with a null value, Success false and code E.
                return result.Value ?? new ApiRequestResult<ALRITRA.Core.Models.Calling.CallLogRecordingInfo>(default(ALRITRA.Core.Models.Calling.CallLogRecordingInfo), false, result.ErrorCode);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<ALRITRA.Core.Models.Calling.CallLogRecordingInfo>(e);
            }
        }

        /// <summary>
        /// Unlike the other nested calls, this one rebuilds the result. The inner string becomes an
        /// object value, and the inner success flag and error code are carried over.
        /// </summary>
        public async Task<ApiRequestResult<object>> GetRecordingSasUrlAsync(int callLogItemID)
        {
            try
            {
                var result = await _baseApiService.GetAsync<ApiRequestResult<string>>(
                        APIVersion.V2,
                        "CallLog",
                        "GetRecordingSasUrl",
                        new Dictionary<string, object>()
                        {
                            { "callLogItemID", callLogItemID }
                        },
                        60000
                    );

                // Only the inner result's fields are copied, so the outer result's own success
                // flag and error code do not reach the caller.
                return new ApiRequestResult<object>(result.Value.Value, result.Value.Success, result.Value.ErrorCode);
            }
            catch (Exception ex)
            {
                return ApiServiceExceptionHelper.HandleException<object>(ex);
            }
        }

        /// <summary>
        /// A version 1 read that returns the outer result unchanged, with an untyped object payload
        /// that callers must interpret themselves.
        /// </summary>
        public async Task<ApiRequestResult<object>> GetTranscriptAsync(int callLogItemID)
        {
            try
            {
                return await _baseApiService.GetAsync<object>(APIVersion.V1, "CallLog", "GetTranscript", new Dictionary<string, object>()
                {
                    { "callLogItemID", callLogItemID }
                }, 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }

        public async Task<ApiRequestResult<List<ALRITRA.Core.ThirdParty.Rev.Segment>>> GetTranscriptSegmentsAsync(int callLogItemID)
        {
            try
            {
                // The same double wrapping as the recording info call. The inner result is
                // returned, or a failed result when the outer Value is null.
                var result = await _baseApiService.GetAsync<ApiRequestResult<List<ALRITRA.Core.ThirdParty.Rev.Segment>>>(APIVersion.V2, "CallLog", "GetTranscriptSegments", new Dictionary<string, object>()
                {
                    { "callLogItemID", callLogItemID }
                }, 60000);
                // The fallback is the same as for recording info. A successful inner result with a
                // null or empty list passes through to the caller unchanged.
                return result.Value ?? new ApiRequestResult<List<ALRITRA.Core.ThirdParty.Rev.Segment>>(default(List<ALRITRA.Core.ThirdParty.Rev.Segment>), false, result.ErrorCode);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<ALRITRA.Core.ThirdParty.Rev.Segment>>(e);
            }
        }

        /// <summary>
        /// The same dictionary style, but keyed by "recordingSid" with a string value instead of a
        /// call log ID.
        /// </summary>
        public async Task<ApiRequestResult<object>> GetTranscriptJobStatusAsync(string recordingSid)
        {
            try
            {
                return await _baseApiService.GetAsync<object>(APIVersion.V1, "CallLog", "GetTranscriptJobStatus", new Dictionary<string, object>()
                {
                    { "recordingSid", recordingSid }
                }, 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }

        /// <summary>
        /// Returns a list of integers, not call logs, so a caller must resolve them with further
        /// calls. The search term is sent unchecked, even if empty.
        /// </summary>
        public async Task<ApiRequestResult<List<int>>> GetCallLogSearchAsync(string searchTerm)
        {
            try
            {
                return await _baseApiService.GetAsync<List<int>>(APIVersion.V1, "CallLog", "Search", new Dictionary<string, object>()
                {
                    { "searchTerm", searchTerm }
                }, 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<int>>(e);
            }
        }

        public async Task<ApiRequestResult<object>> CreateCallingSessionAsync(NewSessionParam nsp)
        {
            try
            {
                // Posts to the "Session" controller with an empty action, so the route is just the
                // controller. The null, 30000 and false arguments are passed positionally to
                // PostAsync, so their order must be kept. As above, the inner result is
                // returned, or a failed result when the outer Value is null.
                var result = await _baseApiService.PostAsync<ApiRequestResult<object>>(APIVersion.V2, "Session", string.Empty, nsp, null, 30000, false);
                // The fallback is the same as the nested CallLog calls, so on failure the value is
                // default(object), which is null.
                return result.Value ?? new ApiRequestResult<object>(default(object), false, result.ErrorCode);
            }
            catch (Exception e)
            {
                // Catches exceptions from the post and from the unwrapping above, and converts
                // both with the object type.
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }
    }
}
