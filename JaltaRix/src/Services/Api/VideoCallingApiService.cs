/*
 * Wraps the remote "VideoCalling" API actions for video calls, voicemails, recordings,
 * transcripts, action logging and rooms, each as one async method that forwards to the injected
 * BaseApiService. Each method names its action as a string and picks a result type and an error
 * type as generic arguments. Any exception thrown while the request runs is caught and turned by
 * ApiServiceExceptionHelper.HandleExceptionV2 into a result of the same type, so callers inspect a
 * result object instead of catching. The class keeps no state besides the injected service, so it
 * imposes no call order of its own.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.LorlaRioCalling.Requests;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    /// <summary>
    /// Every method follows one pattern, and changing one action means changing only its action
    /// name and its pair of result and error types.
    /// </summary>
    public class VideoCallingApiService
    {
        /// <summary>
        /// This is the only dependency, assigned once in the constructor and shared by every call.
        /// </summary>
        private readonly BaseApiService _baseApiService;

        /// <summary>
        /// The reference is stored without a null check, so a null service only shows up when a
        /// method runs: the call throws inside that method's try block, and the caller gets the
        /// handled error result.
        /// </summary>
        public VideoCallingApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        /// <summary>
        /// Fetches one call's status by item id and passes a trailing true that GetVideoCallAsync
        /// does not pass.
        /// </summary>
        public async Task<GetVideoCallStatusResult> GetVideoCallStatusAsync(GetItemIDRequest requestDto)
        {
            try
            {
                // The call is awaited inside the try, so a faulted task is caught here; returning
                // the task without awaiting it would let the exception escape to the caller.
                return await _baseApiService.GetV2Async<GetVideoCallStatusResult, GetVideoCallStatusError>(APIVersion.V2, "VideoCalling", "GetVideoCallStatus", requestDto, true);
            }
            catch (Exception e)
            {
                // Every exception type lands here, including cancellation, so a caller that needs
                // to tell a cancelled request from a failed one must check the returned result.
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoCallStatusResult, GetVideoCallStatusError>(e);
            }
        }

        /// <summary>
        /// Takes no request object and calls the shorter GetV2Async overload with only the version,
        /// controller and action.
        /// </summary>
        public async Task<GetUnseenVoicemailCountResult> GetUnseenVoicemailCountAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetUnseenVoicemailCountResult, GetUnseenVoicemailCountError>(APIVersion.V2, "VideoCalling", "GetUnseenVoicemailCount");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetUnseenVoicemailCountResult, GetUnseenVoicemailCountError>(e);
            }
        }

        /// <summary>
        /// Uses the same result and error types as GetActiveVideoCallAsync, so a single call and
        /// the active call are handled alike; this one picks the call by item id.
        /// </summary>
        public async Task<GetVideoCallResult> GetVideoCallAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoCallResult, GetVideoCallError>(APIVersion.V2, "VideoCalling", "GetVideoCall", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoCallResult, GetVideoCallError>(e);
            }
        }

        /// <summary>
        /// Sends no id and relies on the server to decide which call is active.
        /// </summary>
        public async Task<GetVideoCallResult> GetActiveVideoCallAsync()
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoCallResult, GetVideoCallError>(APIVersion.V2, "VideoCalling", "GetActiveVideoCall");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoCallResult, GetVideoCallError>(e);
            }
        }

        /// <summary>
        /// Fetches one voicemail by item id.
        /// </summary>
        public async Task<GetVideoVoicemailResult> GetVideoVoicemailAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoVoicemailResult, GetVideoVoicemailError>(APIVersion.V2, "VideoCalling", "GetVideoVoicemail", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoVoicemailResult, GetVideoVoicemailError>(e);
            }
        }

        /// <summary>
        /// Goes through GetV2Async even though it changes a status.
        /// </summary>
        public async Task<UpdateVideoCallStatusResult> UpdateVideoCallStatusAsync(UpdateVideoCallStatusRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<UpdateVideoCallStatusResult, UpdateVideoCallStatusError>(APIVersion.V2, "VideoCalling", "UpdateVideoCallStatus", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateVideoCallStatusResult, UpdateVideoCallStatusError>(e);
            }
        }

        /// <summary>
        /// Reuses the UpdateVideoCallStatus result and error types, so only the action name and the
        /// request type tell it apart from UpdateVideoCallStatusAsync.
        /// </summary>
        public async Task<UpdateVideoCallStatusResult> UpdateVoicemailStatusAsync(UpdateVoicemailStatusRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<UpdateVideoCallStatusResult, UpdateVideoCallStatusError>(APIVersion.V2, "VideoCalling", "UpdateVoicemailStatus", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateVideoCallStatusResult, UpdateVideoCallStatusError>(e);
            }
        }

        /// <summary>
        /// Shares GetVideoRecordingResult with GetVideoVoicemailRecordingAsync, and the action name
        /// alone decides whether a call or a voicemail recording comes back.
        /// </summary>
        public async Task<GetVideoRecordingResult> GetVideoCallRecordingAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoRecordingResult, GetVideoRecordingError>(APIVersion.V2, "VideoCalling", "GetVideoCallRecording", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoRecordingResult, GetVideoRecordingError>(e);
            }
        }

        public async Task<GetVideoRecordingResult> GetVideoVoicemailRecordingAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoRecordingResult, GetVideoRecordingError>(APIVersion.V2, "VideoCalling", "GetVideoVoicemailRecording", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoRecordingResult, GetVideoRecordingError>(e);
            }
        }

        /// <summary>
        /// Shares GetVideoTranscriptResult with GetVideoVoicemailTranscriptAsync, and the action
        /// name alone picks a call or a voicemail transcript.
        /// </summary>
        public async Task<GetVideoTranscriptResult> GetVideoCallTranscriptAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoTranscriptResult, GetVideoTranscriptError>(APIVersion.V2, "VideoCalling", "GetVideoCallTranscript", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoTranscriptResult, GetVideoTranscriptError>(e);
            }
        }

        public async Task<GetVideoTranscriptResult> GetVideoVoicemailTranscriptAsync(GetItemIDRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetVideoTranscriptResult, GetVideoTranscriptError>(APIVersion.V2, "VideoCalling", "GetVideoVoicemailTranscript", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetVideoTranscriptResult, GetVideoTranscriptError>(e);
            }
        }

        /// <summary>
        /// Unlike the recording fetchers, it takes its own GetRecordingUrlRequest instead of a
        /// plain item id.
        /// </summary>
        public async Task<GetRecordingUrlResult> GetRecordingUrlAsync(GetRecordingUrlRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<GetRecordingUrlResult, GetRecordingUrlError>(APIVersion.V2, "VideoCalling", "GetRecordingUrl", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<GetRecordingUrlResult, GetRecordingUrlError>(e);
            }
        }

        /// <summary>
        /// Together with CreateRoomAsync, it is one of only two methods here that use PostV2Async.
        /// </summary>
        public async Task<LogActionResult> LogActionAsync(LogActionRequest requestDto)
        {
            try
            {
                // Passes two nulls, then 60000 and true, to PostV2Async, the same trailing
                // arguments as CreateRoomAsync.
                return await _baseApiService.PostV2Async<LogActionResult, LogActionError>(APIVersion.V2, "VideoCalling", "LogAction", requestDto, null, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<LogActionResult, LogActionError>(e);
            }
        }

        #region LorlaRio Calling

        /// <summary>
        /// Four methods follow; each passes the literal 3 in the first argument, where the earlier
        /// methods pass APIVersion.V2, so they target a different API version value.
        /// </summary>
        public async Task<CreateRoomResult> CreateRoomAsync(CreateRoomRequest requestDto)
        {
            try
            {
                // Uses PostV2Async with the same null, null, 60000 and true arguments as
                // LogActionAsync; only the version value and the action differ.
                return await _baseApiService.PostV2Async<CreateRoomResult, CreateRoomError>(3, "VideoCalling", "CreateRoom", requestDto, null, null, 60000, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<CreateRoomResult, CreateRoomError>(e);
            }
        }

        /// <summary>
        /// Reads through GetV2Async with a trailing true, as CompleteRoomAsync and UpdateCallAsync
        /// also do.
        /// </summary>
        public async Task<JoinRoomResult> JoinRoomAsync(JoinRoomRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<JoinRoomResult, JoinRoomError>(3, "VideoCalling", "JoinRoom", requestDto, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<JoinRoomResult, JoinRoomError>(e);
            }
        }

        public async Task<CompleteRoomResult> CompleteRoomAsync(CompleteRoomRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<CompleteRoomResult, CompleteRoomError>(3, "VideoCalling", "CompleteRoom", requestDto, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<CompleteRoomResult, CompleteRoomError>(e);
            }
        }

        /// <summary>
        /// Like the other room methods, it returns the error through UpdateCallResult instead of
        /// throwing, so a caller updating a call must check the result.
        /// </summary>
        public async Task<UpdateCallResult> UpdateCallAsync(UpdateCallRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetV2Async<UpdateCallResult, UpdateCallError>(3, "VideoCalling", "UpdateCall", requestDto, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<UpdateCallResult, UpdateCallError>(e);
            }
        }

        #endregion
    }
}
