/*
 * Wraps the server's Calendar endpoints as typed async calls. Each public method forwards to the
 * injected BaseApiService with API version 2, the "Calendar" controller and one action name. Reads
 * use GetAsync and creates, edits, deletes, colour changes and cancellations use PostAsync. Every
 * call sits in a try/catch that passes any exception to ApiServiceExceptionHelper and returns what
 * it builds, so a caller gets a result object back and not the exception. The methods share no
 * state beyond the BaseApiService, and none depends on another having run first.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class CalendarApiService
    {
        /// <summary>
        /// This is the only collaborator. Every call is delegated to it, so this class adds no
        /// transport logic of its own.
        /// </summary>
        private readonly BaseApiService _baseApiService;

        /// <summary>
        /// The dependency is stored as given and is not null-checked. A null here only surfaces
        /// when a method runs: the member access throws inside the try, and the catch turns that
        /// exception into a result.
        /// </summary>
        public CalendarApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        /// <summary>
        /// The request DTO is handed to GetAsync as is. The method names both the success type and
        /// the error type as generic arguments, so the returned ApiRequestResult is typed by the
        /// pair.
        /// </summary>
        public async Task<ApiRequestResult<GetEventsForRangeResult, GetEventsForRangeError>> GetEventsForRangeAsync(GetEventsForRangeRequest requestDto)
        {
            try
            {
                // The controller and action are plain strings, so they must match the server route
                // names exactly; a misspelling compiles and only fails when the call is made.
                return await _baseApiService.GetAsync<GetEventsForRangeResult, GetEventsForRangeError>(APIVersion.V2, "Calendar", "GetEventsForRange", requestDto);
            }
            catch (Exception e)
            {
                // Any exception thrown while the call is awaited is converted here with the same
                // type pair as the request, rather than rethrown.
                return ApiServiceExceptionHelper.HandleException<GetEventsForRangeResult, GetEventsForRangeError>(e);
            }
        }

        /// <summary>
        /// The pattern is the same as the range query, against the GetNavigationEventsForRange
        /// action with its own request, result and error types.
        /// </summary>
        public async Task<ApiRequestResult<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError>> GetNavigationEventsForRangeAsync(GetNavigationEventsForRangeRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetAsync<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError>(APIVersion.V2, "Calendar", "GetNavigationEventsForRange", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError>(e);
            }
        }

        /// <summary>
        /// There is no request to send, so the GetAsync overload without a data argument is used.
        /// </summary>
        public async Task<ApiRequestResult<GetUnseenEventsResult, GetUnseenEventsError>> GetUnseenEventsAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<GetUnseenEventsResult, GetUnseenEventsError>(APIVersion.V2, "Calendar", "GetUnseenEvents");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetUnseenEventsResult, GetUnseenEventsError>(e);
            }
        }

        /// <summary>
        /// Like the unseen query, this is a parameterless read that returns only its own result or
        /// error type.
        /// </summary>
        public async Task<ApiRequestResult<GetHasNewDeletedEventsResult, GetHasNewDeletedEventsError>> GetHasNewDeletedEventsAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<GetHasNewDeletedEventsResult, GetHasNewDeletedEventsError>(APIVersion.V2, "Calendar", "GetHasNewDeletedEvents");
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetHasNewDeletedEventsResult, GetHasNewDeletedEventsError>(e);
            }
        }

        /// <summary>
        /// The request DTO goes straight through, so any filtering it describes is done by the
        /// server, not here.
        /// </summary>
        public async Task<ApiRequestResult<GetDeletedEventsResult, GetDeletedEventsError>> GetDeletedEventsAsync(GetDeletedEventsRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetAsync<GetDeletedEventsResult, GetDeletedEventsError>(APIVersion.V2, "Calendar", "GetDeletedEvents", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetDeletedEventsResult, GetDeletedEventsError>(e);
            }
        }

        /// <summary>
        /// Same pattern as the range read, scoped by its own request type.
        /// </summary>
        public async Task<ApiRequestResult<GetEventsForDayResult, GetEventsForDayError>> GetEventsForDayAsync(GetEventsForDayRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetAsync<GetEventsForDayResult, GetEventsForDayError>(APIVersion.V2, "Calendar", "GetEventsForDay", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetEventsForDayResult, GetEventsForDayError>(e);
            }
        }

        /// <summary>
        /// A single-event read. Success and failure are both reported through the returned result,
        /// not by an exception.
        /// </summary>
        public async Task<ApiRequestResult<GetEventResult, GetEventError>> GetEventAsync(GetEventRequest requestDto)
        {
            try
            {
                return await _baseApiService.GetAsync<GetEventResult, GetEventError>(APIVersion.V2, "Calendar", "GetEvent", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetEventResult, GetEventError>(e);
            }
        }

        /// <summary>
        /// Writes go through PostAsync instead of GetAsync. The request DTO is passed in the same
        /// position as for reads.
        /// </summary>
        public async Task<ApiRequestResult<CreateEventResult, CreateEventError>> CreateEventAsync(CreateEventRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<CreateEventResult, CreateEventError>(APIVersion.V2, "Calendar", "CreateEvent", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<CreateEventResult, CreateEventError>(e);
            }
        }

        /// <summary>
        /// The shape is the same as creation. Only the action string and the type pair differ.
        /// </summary>
        public async Task<ApiRequestResult<EditEventResult, EditEventError>> EditEventAsync(EditEventRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<EditEventResult, EditEventError>(APIVersion.V2, "Calendar", "EditEvent", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<EditEventResult, EditEventError>(e);
            }
        }

        /// <summary>
        /// EditSeries and EditOccurence are separate actions with separate request types, so a
        /// caller must pick the one that matches the change.
        /// </summary>
        public async Task<ApiRequestResult<EditSeriesResult, EditSeriesError>> EditSeriesAsync(EditSeriesRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<EditSeriesResult, EditSeriesError>(APIVersion.V2, "Calendar", "EditSeries", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<EditSeriesResult, EditSeriesError>(e);
            }
        }

        /// <summary>
        /// The action string "EditOccurence" is sent as written, and the types carry the same
        /// spelling, so both must stay in step with the server route.
        /// </summary>
        public async Task<ApiRequestResult<EditOccurenceResult, EditOccurenceError>> EditOccurenceAsync(EditOccurenceRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<EditOccurenceResult, EditOccurenceError>(APIVersion.V2, "Calendar", "EditOccurence", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<EditOccurenceResult, EditOccurenceError>(e);
            }
        }

        /// <summary>
        /// A post like the other writes. The result type, not an exception, tells the caller
        /// whether the delete went through.
        /// </summary>
        public async Task<ApiRequestResult<DeleteEventResult, DeleteEventError>> DeleteEventAsync(DeleteEventRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<DeleteEventResult, DeleteEventError>(APIVersion.V2, "Calendar", "DeleteEvent", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<DeleteEventResult, DeleteEventError>(e);
            }
        }

        /// <summary>
        /// Another post-only write with its own request, result and error types.
        /// </summary>
        public async Task<ApiRequestResult<SetEventColorResult, SetEventColorError>> SetEventColorAsync(SetEventColorRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<SetEventColorResult, SetEventColorError>(APIVersion.V2, "Calendar", "SetEventColor", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<SetEventColorResult, SetEventColorError>(e);
            }
        }

        /// <summary>
        /// Uses the same "Occurence" spelling in the action name and types as EditOccurenceAsync.
        /// </summary>
        public async Task<ApiRequestResult<CancelOccurenceResult, CancelOccurenceError>> CancelOccurenceAsync(CancelOccurenceRequest requestDto)
        {
            try
            {
                return await _baseApiService.PostAsync<CancelOccurenceResult, CancelOccurenceError>(APIVersion.V2, "Calendar", "CancelOccurence", requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<CancelOccurenceResult, CancelOccurenceError>(e);
            }
        }

        public async Task<ApiRequestResult<GetNewEventsCountResult, GetNewEventsCountError>> GetNewEventsCountAsync()
        {
            try
            {
                // Unlike the other reads, this passes null for the request data and true as an
                // extra argument to GetAsync. How that flag is used is decided inside
                // BaseApiService.
                return await _baseApiService.GetAsync<GetNewEventsCountResult, GetNewEventsCountError>(APIVersion.V2, "Calendar", "GetNewEventsCount", null, true);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<GetNewEventsCountResult, GetNewEventsCountError>(e);
            }
        }
    }
}
