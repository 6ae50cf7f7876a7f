/*
 * Wraps the version 1 journal endpoints for entries, attachments and report requests in async
 * methods on a shared BaseApiService, each returning an ApiRequestResult, which is generic where a
 * payload comes back. Reads use GetAsync and writes use PostAsync or PutAsync. Values travel
 * either in a request object or in a string dictionary of named parameters, with ids converted
 * through ToString. Insert and delete copy AppSettings.AuthToken into their request objects, so
 * they send whatever token is current at call time. Each method catches exceptions and turns them
 * into results through ApiServiceExceptionHelper.HandleException, choosing the generic or
 * non-generic overload to match its return type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JaltaRix.Data;
using JaltaRix.Helpers;

using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Journal.Requests;
using ALRITRA.Core.Models.Journal;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
	public class JournalApiService
	{
		private readonly BaseApiService _baseApiService;

		public JournalApiService(BaseApiService baseApiService)
		{
			_baseApiService = baseApiService;
		}

		/// <summary>
		/// Unlike the later reads, this call passes no parameter dictionary, only version,
		/// controller and method.
		/// </summary>
		public async Task<ApiRequestResult<List<JournalEntry>>> GetJournalEntriesAsync()
		{
			try
			{
				return await _baseApiService.GetAsync<List<JournalEntry>>(
					APIVersion.V1,
					"JournalEntry",
					"GetJournalEntries");
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<JournalEntry>>(e);
			}
		}

		/// <summary>
		/// The call goes to the JournalReport controller, not JournalEntry, and its payload is a
		/// bare int.
		/// </summary>
		public async Task<ApiRequestResult<int>> GetJournalEntriesCountAsync()
		{
			try
			{
				return await _baseApiService.GetAsync<int>(
					APIVersion.V1,
					"JournalReport",
					"GetJournalCount");
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<int>(e);
			}
		}

		/// <summary>
		/// The payload is typed as object, so callers must interpret the returned value themselves.
		/// </summary>
		public async Task<ApiRequestResult<object>> GetJournalAttachmentSasUrlAsync(int journalAttachmentId)
		{
			try
			{
				return await _baseApiService.GetAsync<object>(
					APIVersion.V1,
					"JournalAttachment",
					"GetSasUrl",
					null,
					60000,
					new Dictionary<string, string>() { { "JournalAttachmentID", journalAttachmentId.ToString() } });
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<object>(e);
			}
		}

		/// <summary>
		/// Despite the name, this is a GET carrying both ids; it uses the non-generic GetAsync
		/// overload, whose argument list skips the 60000 given to the generic reads.
		/// </summary>
		public async Task<ApiRequestResult> GetJournalAttachmentDeleteAsync(int journalAttachmentId, int journalEntryId)
		{
			try
			{
				return await _baseApiService.GetAsync(
					APIVersion.V1,
					"JournalAttachment",
					"GetAttachmentDelete",
					null,
					new Dictionary<string, string>()
					{
						{ "JournalAttachmentID", journalAttachmentId.ToString() },
						{ "JournalEntryID", journalEntryId.ToString() }
					});
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException(e);
			}
		}

		/// <summary>
		/// itemId is sent under the key JournalEntryID, so it must be a journal entry id.
		/// </summary>
		public async Task<ApiRequestResult<List<JournalAttachment>>> GetJournalEntryAttachmentsAsync(int itemId)
		{
			try
			{
				return await _baseApiService.GetAsync<List<JournalAttachment>>(
					APIVersion.V1,
					"JournalAttachment",
					"GetAttachmentsForEntry",
					null,
					60000,
					new Dictionary<string, string>() { { "JournalEntryID", itemId.ToString() } });
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<List<JournalAttachment>>(e);
			}
		}

		/// <summary>
		/// The empty method name targets the JournalEntryV2 controller itself; the int that comes
		/// back is whatever the server returns for the new entry.
		/// </summary>
		public async Task<ApiRequestResult<int>> InsertJournalEntryAsync(string message, string title)
		{
			try
			{
				return await _baseApiService.PostAsync<int>(
					APIVersion.V1,
					"JournalEntryV2",
					string.Empty,
					new NewJournalEntryParam()
					{
						AuthToken = AppSettings.AuthToken,
						Message = message,
						Title = title
					});
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException<int>(e);
			}
		}

		/// <summary>
		/// The id and the current AuthToken go in a DeleteJournalEntryParam body, not in the
		/// parameter dictionary.
		/// </summary>
		public async Task<ApiRequestResult> DeleteJournalEntryAsync(int itemId)
		{
			try
			{
				return await _baseApiService.PostAsync(
					APIVersion.V1,
					"JournalEntryDelete",
					string.Empty,
					new DeleteJournalEntryParam()
					{
						AuthToken = AppSettings.AuthToken,
						ItemID = itemId
					});
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException(e);
			}
		}

		/// <summary>
		/// The body is null and the address is sent only as the Email parameter.
		/// </summary>
		public async Task<ApiRequestResult> GetJournalRecordRequestResponseAsync(string emailTo)
		{
			try
			{
				return await _baseApiService.PostAsync(
					APIVersion.V1,
					"JournalReport",
					string.Empty,
					null,
					null,
					new Dictionary<string, string>()
					{
						{ "Email", emailTo }
					});
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException(e);
			}
		}

		/// <summary>
		/// The file goes as a name and bytes tuple next to the entry id parameter; fileBytes is
		/// passed on without any size check here.
		/// </summary>
		public async Task<ApiRequestResult> PostJournalAttachmentAsync(int journalEntryId, string fileName, byte[] fileBytes)
		{
			try
			{
				return await _baseApiService.PostAsync(
					APIVersion.V1,
					"JournalAttachment",
					string.Empty,
					null,
					null,
					new Dictionary<string, string>
					{
						{ "JournalEntryID", journalEntryId.ToString() }
					},
					new Tuple<string, byte[]>(fileName, fileBytes));
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException(e);
			}
		}

		/// <summary>
		/// Uses PutAsync with the method Update, and its param object gets no AuthToken set, unlike
		/// insert and delete.
		/// </summary>
		public async Task<ApiRequestResult> UpdateJournalEntryAsync(int journalEntryId, string newEntryText, string newTitle)
		{
			try
			{
				return await _baseApiService.PutAsync(
					APIVersion.V1,
					"JournalEntryV2",
					"Update",
					new UpdateJournalEntryParam()
					{
						JournalEntryID = journalEntryId,
						Message = newEntryText,
						Title = newTitle
					});
			}
			catch (Exception e)
			{
				return ApiServiceExceptionHelper.HandleException(e);
			}
		}
	}
}
