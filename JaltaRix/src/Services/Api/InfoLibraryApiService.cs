/*
 * Wraps the version 2 InfoLibrary API for tabs and cards in one async method per endpoint, each
 * handing off to a shared BaseApiService. Reads go through GetV2Async: all tabs, one tab, all
 * cards, one card and the unviewed card count. Create, edit, delete and view calls go through
 * PostV2Async, with the request DTO passed as requestDto. Each method catches any exception and
 * passes it to ApiServiceExceptionHelper.HandleExceptionV2 with the same result and error types as
 * its call, so a failure comes back as a typed result rather than an exception thrown from here.
 * The only state is the injected service, so calls need no set order.
 */
using System;
using System.Threading.Tasks;

using JaltaRix.Helpers;

using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;

namespace JaltaRix.Services.Api
{
	public class InfoLibraryApiService
	{
		/// <summary>
		/// This one injected instance builds and sends the request for every endpoint method in the
		/// class.
		/// </summary>
		private readonly BaseApiService _baseApiService;

		/// <summary>
		/// No null check is made, so a null service only fails later inside a method's try block,
		/// where it is caught and handled like any other exception.
		/// </summary>
		public InfoLibraryApiService(BaseApiService baseApiService)
		{
			_baseApiService = baseApiService;
		}

		/// <summary>
		/// Takes no request DTO, so the API version, controller and method name alone identify the
		/// call.
		/// </summary>
		public async Task<GetTabsResult> GetTabsAsync()
		{
			try
			{
				// Like every call through BaseApiService, reads here carry the user's credentials
				// when signed in.
				return await _baseApiService.GetV2Async<GetTabsResult, GetTabsError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "GetTabs");
			}
			catch (Exception e)
			{
				// The type pair here matches the one given to GetV2Async above, so the exception
				// path yields the same GetTabResult type the caller awaits.
				return ApiServiceExceptionHelper.HandleExceptionV2<GetTabsResult, GetTabsError>(e);
			}
		}

		/// <summary>
		/// Read methods that take an argument forward it unchanged; nothing in this class checks
		/// requestDto, so a null request is passed on as it is.
		/// </summary>
		public async Task<GetTabResult> GetTabAsync(GetTabRequest requestDto)
		{
			try
			{
				// The request DTO goes in as dto even though this is a GET call; how it is
				// encoded is left to GetV2Async.
				return await _baseApiService.GetV2Async<GetTabResult, GetTabError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "GetTab",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetTabResult, GetTabError>(e);
			}
		}

		/// <summary>
		/// The result type, GetAllCardsClientResult, does not follow the name of its error type,
		/// GetAllCardsError, but both calls in this method must name the same pair.
		/// </summary>
		public async Task<GetAllCardsClientResult> GetAllCardsAsync(GetAllCardsRequest requestDto)
		{
			try
			{
				return await _baseApiService.GetV2Async<GetAllCardsClientResult, GetAllCardsError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "GetAllCards",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetAllCardsClientResult, GetAllCardsError>(e);
			}
		}

		public async Task<GetCardResult> GetCardAsync(GetCardRequest requestDto)
		{
			try
			{
				return await _baseApiService.GetV2Async<GetCardResult, GetCardError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "GetCard",
					dto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetCardResult, GetCardError>(e);
			}
		}

		/// <summary>
		/// Like GetTabsAsync, this takes no request object and sends only the endpoint identity.
		/// </summary>
		public async Task<GetUnviewedCardsCountResult> GetUnviewedCardsCountAsync()
		{
			try
			{
				return await _baseApiService.GetV2Async<GetUnviewedCardsCountResult, GetUnviewedCardsCountError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "GetUnviewedCardsCount");
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<GetUnviewedCardsCountResult, GetUnviewedCardsCountError>(e);
			}
		}

		/// <summary>
		/// Writes use PostV2Async, and the DTO goes through its requestDto parameter rather than
		/// dto as in the reads.
		/// </summary>
		public async Task<CreateTabResult> CreateTabAsync(CreateTabRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<CreateTabResult, CreateTabError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "CreateTab",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<CreateTabResult, CreateTabError>(e);
			}
		}

		public async Task<CreateCardResult> CreateCardAsync(CreateCardRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<CreateCardResult, CreateCardError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "CreateCard",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<CreateCardResult, CreateCardError>(e);
			}
		}

		/// <summary>
		/// The edit methods for tabs and cards have the same shape and differ only in method name
		/// and types.
		/// </summary>
		public async Task<EditTabResult> EditTabAsync(EditTabRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<EditTabResult, EditTabError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "EditTab",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<EditTabResult, EditTabError>(e);
			}
		}

		public async Task<EditCardResult> EditCardAsync(EditCardRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<EditCardResult, EditCardError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "EditCard",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<EditCardResult, EditCardError>(e);
			}
		}

		/// <summary>
		/// Delete is sent as a POST with a DTO body, like the other state-changing calls.
		/// </summary>
		public async Task<DeleteTabResult> DeleteTabAsync(DeleteTabRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<DeleteTabResult, DeleteTabError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "DeleteTab",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<DeleteTabResult, DeleteTabError>(e);
			}
		}

		public async Task<DeleteCardResult> DeleteCardAsync(DeleteCardRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<DeleteCardResult, DeleteCardError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "DeleteCard",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<DeleteCardResult, DeleteCardError>(e);
			}
		}

		/// <summary>
		/// Viewing a card is posted like create, edit and delete rather than read with GetV2Async.
		/// </summary>
		public async Task<ViewCardResult> ViewCardAsync(ViewCardRequest requestDto)
		{
			try
			{
				return await _baseApiService.PostV2Async<ViewCardResult, ViewCardError>(
					apiVersion: 2,
					controller: "InfoLibrary",
					method: "ViewCard",
					requestDto: requestDto);
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleExceptionV2<ViewCardResult, ViewCardError>(e);
			}
		}
	}
}
