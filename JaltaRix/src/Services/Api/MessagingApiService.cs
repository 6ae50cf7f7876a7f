/*
 * Sends messaging requests for threads, thread items, replies and conversation pages, one request
 * per method, all through one shared BaseApiService. There are two kinds of call. The older
 * GetAsync calls return ApiRequestResult, pass their query values as a dictionary and pass 60000
 * by position. The typed GetV2Async and PostV2Async calls return result types that each come with
 * their own error type. Any exception thrown during a call comes back as a failed result of that
 * method's return type, so callers check the result instead of catching. The class keeps no state
 * of its own, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JaltaRix.Helpers;

using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
	/// <summary>
	/// Mixes API versions 1 to 4, and mixes the older ApiRequestResult wrapper with the V2 result
	/// types. Each method's version number must match the endpoint the server exposes.
	/// </summary>
	public class MessagingApiService
	{
		/// <summary>
		/// This field is assigned only in the constructor, and every method forwards its request
		/// through it.
		/// </summary>
		private readonly BaseApiService _baseApiService;

		public MessagingApiService(BaseApiService baseApiService)
		{
			_baseApiService = baseApiService;
		}

		public async Task<ApiRequestResult<List<MessagingThread>>> GetThreadsPagedAsync(GetThreadsPagedParam getThreadsPagedParam)
		{
			try
			{
				// If getThreadsPagedParam is null, reading PageNumber throws inside the try, and
				// the catch turns that into a failed result. The three values are copied into the
				// dictionary as they are, with no checking of ranges or defaults.
				return await _baseApiService.GetAsync<List<MessagingThread>>(
					APIVersion.V1,
					"Threads",
					"GetThreadsPaged",
					new Dictionary<string, object>()
					{
						{ "PageNumber", getThreadsPagedParam.PageNumber },
						{ "PageSize", getThreadsPagedParam.PageSize },
						{ "ThreadID", getThreadsPagedParam.ThreadID }
					},
					60000);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<MessagingThread>>(e);
			}
		}

		public async Task<ApiRequestResult<List<MessagingThread>>> GetConversationsWithSearchTerm(string searchTerm)
		{
			try
			{
				// The key is the lowercase "searchTerm", unlike the capitalised keys of the paged
				// call above. A null or empty search term is passed through unchanged.
				return await _baseApiService.GetAsync<List<MessagingThread>>(
					APIVersion.V1,
					"Threads",
					"GetThreadsWithSearchTerm",
					new Dictionary<string, object>()
					{
						{ "searchTerm", searchTerm }
					},
					60000);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<MessagingThread>>(e);
			}
		}

		public async Task<ApiRequestResult<int>> GetNewThreadsCountAsync()
		{
			try
			{
				// The version 2 endpoint returns its own ApiRequestResult inside the outer one, so
				// the value is unwrapped once. The final true argument is passed positionally, so
				// its meaning depends on where it falls in GetAsync's parameter list.
				var result = await _baseApiService.GetAsync<ApiRequestResult<int>>(
					APIVersion.V2,
					"Threads",
					"GetNewThreadsCount",
					null,
					60000,
					null,
					true);

				// When the outer call fails, Value may not hold a result, so an error result is
				// returned instead.
				return result.Value ?? new ApiRequestResult<int>(false, result.ErrorCode);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<int>(e);
			}
		}

		public async Task<ApiRequestResult<object>> GetThreadSubjectAsync(int threadId)
		{
			try
			{
				// This call unwraps the same nested result as GetNewThreadsCountAsync, but it does
				// not pass the trailing true. The server method name itself ends in Async.
				var result = await _baseApiService.GetAsync<ApiRequestResult<object>>(
					APIVersion.V2,
					"Threads",
					"GetThreadSubjectAsync",
					new Dictionary<string, object>()
					{
						{ "threadId", threadId }
					},
					60000);

				// For example, if the outer call fails and Value is null, the caller gets a new
				// result built with false and the outer ErrorCode, so the failure's code is kept.
				return result.Value ?? new ApiRequestResult<object>(false, result.ErrorCode);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<object>(e);
			}
		}

		public async Task<NewConversationResultV2> CreateNewMessagingThreadAsync(NewThreadParam newThreadParam)
		{
			try
			{
				// The whole newThreadParam is posted as the body to Threads/PostThread under
				// version 2.
				return await _baseApiService.PostV2Async<NewConversationResultV2, GetNewConversationResultError>(
					apiVersion: 2,
					controller: "Threads",
					method: "PostThread",
					requestDto: newThreadParam);
			}
			catch (Exception e)
			{
				// Unlike the other V2 calls, exceptions here are mapped directly to UnknownError
				// with the exception message, not passed through ApiServiceExceptionHelper.
				return new NewConversationResultV2().Error(GetNewConversationResultError.UnknownError, e.Message);
			}
		}

		public async Task<ApiRequestResult<List<MessagingThreadItem>>> GetThreadItemsPagedAsync(GetThreadItemsPagedParam getThreadItemsPagedParam)
		{
			try
			{
				// All five values are sent as query values exactly as they appear in
				// getThreadItemsPagedParam. How MostRecentTicks and CheckForNew choose which items
				// come back is left to the server.
				return await _baseApiService.GetAsync<List<MessagingThreadItem>>(
					APIVersion.V1,
					"ThreadItems",
					"GetThreadItemsPaged",
					new Dictionary<string, object>()
					{
						{ "MostRecentTicks", getThreadItemsPagedParam.MostRecentTicks },
						{ "PageSize", getThreadItemsPagedParam.PageSize },
						{ "CheckForNew", getThreadItemsPagedParam.CheckForNew },
						{ "ThreadID", getThreadItemsPagedParam.ThreadID },
						{ "IncludeCallEvents", getThreadItemsPagedParam.IncludeCallEvents }
					},
					60000);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<MessagingThreadItem>>(e);
			}
		}

		public async Task<GetThreadResult> GetLatestThreadItems(GetLatestThreadItems request)
		{
			try
			{
				// This is the only V2 call in this class that uses API version 1.
				return await _baseApiService.GetV2Async<GetThreadResult, GetThreadResultError>(
					apiVersion: 1,
					controller: "ThreadItems",
					method: "GetLatestThreadItems",
					dto: request);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetThreadResult, GetThreadResultError>(e);
			}
		}

		public async Task<GetCreateMessageReplyResult> PostReplyAsync(NewReplyParam newReplyParam)
		{
			try
			{
				// Replies are posted to the Reply controller, not to Threads or ThreadItems.
				return await _baseApiService.PostV2Async<GetCreateMessageReplyResult, GetCreateMessageReplyResultError>(
					apiVersion: 2,
					controller: "Reply",
					method: "PostReply",
					requestDto: newReplyParam);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetCreateMessageReplyResult, GetCreateMessageReplyResultError>(e);
			}
		}

		public async Task<GetConversationsPagedResult> GetConversationsPagedAsync(GetConversationsPagedRequest requestDto)
		{
			try
			{
				// Conversation paging is served by the Messaging controller under version 3. The
				// request goes in as dto, and how it is encoded is left to GetV2Async.
				return await _baseApiService.GetV2Async<GetConversationsPagedResult, GetConversationsPagedResultError>(
					apiVersion: 3,
					controller: "Messaging",
					method: "GetConversationsPaged",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetConversationsPagedResult, GetConversationsPagedResultError>(e);
			}
		}

		public async Task<SearchConversationsPagedResult> SearchConversationsPaged(SearchConversationsPagedRequest requestDto)
		{
			try
			{
				// This call differs from SearchConversationsPagedAsync below only in its version
				// number, 3 instead of 4, and in its result type. Both send the same request type
				// to the same route.
				return await _baseApiService.GetV2Async<SearchConversationsPagedResult, SearchConversationsPagedResultError>(
					apiVersion: 3,
					controller: "Messaging",
					method: "SearchConversationsPaged",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<SearchConversationsPagedResult, SearchConversationsPagedResultError>(e);
			}
		}

		/// <summary>
		/// Same route as SearchConversationsPaged, but version 4 returns
		/// SearchConversationsPagedResultV2 and reuses the version 3 error type.
		/// </summary>
		public async Task<SearchConversationsPagedResultV2> SearchConversationsPagedAsync(SearchConversationsPagedRequest requestDto)
		{
			try
			{
				return await _baseApiService.GetV2Async<SearchConversationsPagedResultV2, SearchConversationsPagedResultError>(
					apiVersion: 4,
					controller: "Messaging",
					method: "SearchConversationsPaged",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<SearchConversationsPagedResultV2, SearchConversationsPagedResultError>(e);
			}
		}
	}
}
