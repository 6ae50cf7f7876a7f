/*
 * Wraps each server endpoint the app uses (vault storage, conversation threads, attachments,
 * account and subscription, calendar and journal) in a static async method that builds one
 * RestSharp request and returns the raw response without inspecting it. Every method creates its
 * own RestClient from AppSettings.ApiBaseUrl, so no client or connection state is kept between
 * calls; the only shared state is what AppSettings holds when a call starts. The token travels
 * differently per endpoint: an AuthToken header read from AppSettings, a TPAuthToken or AuthToken
 * header from an argument, an authToken query value, a field in a JSON body, or HTTP basic
 * credentials for login and subscription creation. Callers must check the returned status, content
 * and Data themselves, since no method here checks them or handles a failed call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using Rg.Plugins.Popup.Services;
using PrideTor;
using PrideTor.SelmeVan;
using PrideTor.v3;
using JaltaRix.Data;

namespace JaltaRix
{
	/// <summary>
	/// Holds no fields and every method is static, so methods do not depend on each other except
	/// where one call's result, such as the login token stored by the caller, feeds a later one.
	/// </summary>
	class RestHelper
	{
		/// <summary>
		/// Gets the Vault account of the current user
		/// </summary>
		public static async Task<IRestResponse<int>> GetVaultAccountAsync()
		{
			// The base URL and token are read at call time, so a token stored in AppSettings after
			// login is picked up by the next call with nothing to reinitialise.
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/VaultAccount", Method.POST);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// Timeouts are in milliseconds, so 15000 is 15 seconds; methods here use 10, 15, 20,
			// 25 or 30 seconds, with most listing and search calls at 30.
			request.Timeout = 15000;

			// Data holds the body deserialized as an int; it is only meaningful once the caller
			// has checked the response status.
			IRestResponse<int> response = await client.ExecuteTaskAsync<int>(request);

			return response;
		}

		/// <summary>
		/// Gets Vault Quota Info from Api
		/// </summary>
		public static async Task<IRestResponse<TPVaultQuotaInfo>> GetVaultAccountQuotaInfoAsync()
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// The only input is the AuthToken header; no query values or body are sent.
			RestRequest request = new RestRequest("api/VaultAccount/getQuotaInfo", Method.GET);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.Timeout = 15000;

			IRestResponse<TPVaultQuotaInfo> response = await client.ExecuteTaskAsync<TPVaultQuotaInfo>(request);

			return response;
		}

		/// <summary>
		/// Gets token for upload to blob storage
		/// </summary>
		public static async Task<IRestResponse<VaultUploadTokenResult>> GetVaultUploadTokenAsync(long fileSizeBytes)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/uploadtoken", Method.POST);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// The size travels in a FileSizeBytes header as decimal text, so 1048576 is sent as
			// "1048576", not in the body or query string. VaultUploadFinalizeFileAsync is the call
			// described for use once the upload itself is complete.
			request.AddHeader("FileSizeBytes", fileSizeBytes.ToString());
			request.Timeout = 15000;
			
			IRestResponse<VaultUploadTokenResult> response = await client.ExecuteTaskAsync<VaultUploadTokenResult>(request);

			return response;
		}

		/// <summary>
		/// Creates return object after upload is complete
		/// </summary>
		public static async Task<IRestResponse> VaultUploadFinalizeFileAsync(FileParam fileParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/file", Method.POST);

			// RequestFormat must be set before AddBody, because RestSharp serializes the object
			// with the format in force at the moment AddBody runs.
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// The whole FileParam becomes the JSON body; the response is untyped, so only status
			// and raw content come back.
			request.AddBody(fileParam);
			request.Timeout = 15000;

			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Posts metadata about an uploaded attachment so we can track usage in Vault manually added
		/// files
		/// </summary>
		public static async Task<IRestResponse> PostVaultAttachmentAsync(VaultAttachmentParam vaultAttachmentParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Sends metadata only; no file bytes go with this request, unlike PostAttachmentAsync,
			// which uploads bytes as multipart form data.
			RestRequest request = new RestRequest("api/vault/attachment", Method.POST);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddBody(vaultAttachmentParam);
			request.Timeout = 15000;

			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Posts metadata about an uploaded attachment for a journal entry so Vault can track usage
		/// </summary>
		public static async Task<IRestResponse> PostVaultJournalAttachmentAsync(VaultJournalAttachmentParam vaultJournalAttachmentParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Differs from PostVaultAttachmentAsync only in path and body type: both send the
			// token in the AuthToken header and the metadata as a JSON body.
			RestRequest request = new RestRequest("api/vault/journalattachment", Method.POST);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddBody(vaultJournalAttachmentParam);
			request.Timeout = 15000;

			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Gets items from a vault file folder
		/// </summary>
		public static async Task<IRestResponse<List<TPVaultItem>>> GetFileItemsAsync(GetVaultItemsParam getVaultItemsParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/file/getFileItems", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// On a GET, AddParameter values go into the query string, so all five paging and sort
			// fields become query arguments, for example PageNumber=2&PageSize=50.
			request.AddParameter("PageNumber", getVaultItemsParam.PageNumber);
			request.AddParameter("PageSize", getVaultItemsParam.PageSize);
			request.AddParameter("SortColumn", getVaultItemsParam.SortColumn);
			request.AddParameter("SortDirection", getVaultItemsParam.SortDirection);
			request.AddParameter("ParentItemID", getVaultItemsParam.ParentItemID);
			request.Timeout = 30000;
			
			// ExecuteGetTaskAsync sets the request method to GET before sending, which agrees with
			// the Method.GET given above.
			IRestResponse<List<TPVaultItem>> response = await client.ExecuteGetTaskAsync<List<TPVaultItem>>(request);

			return response;
		}

		/// <summary>
		/// Gets vault items that are starred by the user
		/// </summary>
		public static async Task<IRestResponse<List<TPVaultItem>>> GetStarredItemsAsync(GetVaultItemsParam getVaultItemsParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/getStarredItems", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// Only ParentItemID is sent, under the lower-case name parentItemID; the paging and
			// sort fields of the same parameter object are not used here.
			request.AddParameter("parentItemID", getVaultItemsParam.ParentItemID);
			request.Timeout = 30000;
			
			IRestResponse<List<TPVaultItem>> response = await client.ExecuteGetTaskAsync<List<TPVaultItem>>(request);

			return response;
		}

		/// <summary>
		/// Gets vault items that are in the trash
		/// </summary>
		public static async Task<IRestResponse<List<TPVaultItem>>> GetTrashedVaultItemsAsync()
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Takes no arguments: the trash listing is chosen by the path and the AuthToken header
			// alone.
			RestRequest request = new RestRequest("api/vault/item/getTrashedItems", Method.GET);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.Timeout = 30000;
			
			IRestResponse<List<TPVaultItem>> response = await client.ExecuteGetTaskAsync<List<TPVaultItem>>(request);

			return response;
		}

		/// <summary>
		/// Gets a share link for a Vault item
		/// </summary>
		public static async Task<IRestResponse<string>> GetShareLinkAsync(GetVaultShareLinkParam shareLinkParams)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/share/getlink", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddParameter("ItemID", shareLinkParams.ItemID);
			// ExpiresWhenTicks is passed through unchanged; no conversion from a DateTime happens
			// in this method.
			request.AddParameter("ExpiresWhenTicks", shareLinkParams.ExpiresWhenTicks);
			request.Timeout = 30000;
			
			// Data holds the body deserialized as a string, which is where the link text is read
			// from when the call succeeds.
			IRestResponse<string> response = await client.ExecuteGetTaskAsync<string>(request);

			return response;
		}

		/// <summary>
		/// Gets a download url for a Vault item
		/// </summary>
		public static async Task<IRestResponse<string>> GetVaultItemDownloadUrl(int itemID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/download/getDownloadUrl", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// The query name here is vaultItemID, while the preview call uses itemID; each method
			// must keep the exact name its endpoint reads.
			request.AddParameter("vaultItemID", itemID);
			request.Timeout = 30000;

			IRestResponse<string> response = await client.ExecuteGetTaskAsync<string>(request);

			return response;
		}

		/// <summary>
		/// Sends email to share a Vault Item
		/// </summary>
		public static async Task<IRestResponse> PostShareEmailAsync(ShareEmailParam shareEmailParams)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Uses POST with a JSON body, whereas GetShareLinkAsync sends its inputs as query
			// values on a GET.
			RestRequest request = new RestRequest("api/vault/share/sendShareEmail", Method.POST);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddBody(shareEmailParams);
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Gets preview info for a vault item
		/// </summary>
		public static async Task<IRestResponse<TPVaultItemPreviewInfo>> GetVaultItemPreviewInfoAsync(int itemID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/getPreviewInfo", Method.GET);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// The id is turned into text before it is added, while other methods pass the int and
			// let RestSharp format it; both give the same query value, so 42 becomes itemID=42.
			request.AddParameter("itemID", itemID.ToString());
			request.Timeout = 30000;
			
			IRestResponse<TPVaultItemPreviewInfo> response = await client.ExecuteGetTaskAsync<TPVaultItemPreviewInfo>(request);

			return response;
		}

		/// <summary>
		/// Searches Vault for item names that match the search term
		/// </summary>
		public static async Task<IRestResponse<List<TPVaultItem>>> GetSearchVaultItemsAsync(string
			searchTerm, bool searchTrash)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/search", Method.GET);
			request.RequestFormat = DataFormat.Json;

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddParameter("searchTerm", searchTerm);
			// A bool parameter reaches the query string through ToString, so the server receives
			// True or False with a capital first letter.
			request.AddParameter("searchTrash", searchTrash);
			request.Timeout = 30000;

			IRestResponse<List<TPVaultItem>> response = await client.ExecuteGetTaskAsync<List<TPVaultItem>>(request);

			return response;
		}

		/// <summary>
		/// Sets whether the Vault Item is marked as a favorite
		/// </summary>
		public static async Task<IRestResponse> StarVaultItemAsync(int itemId, bool isStarred)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// A PUT that carries every input in the query string and no body.
			RestRequest request = new RestRequest("api/vault/item/star", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			// isStarred.ToString() yields "True" or "False", the form the server receives.
			request.AddQueryParameter("isStarred", isStarred.ToString());
			// Quick single-item edits (star, rename, description) allow 10 seconds.
			request.Timeout = 10000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Renames the Vault Item
		/// </summary>
		public static async Task<IRestResponse> RenameVaultItemAsync(int itemId, string newFileName)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/rename", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			// The new name is passed exactly as given; no trimming or validation is done here.
			request.AddQueryParameter("newName", newFileName);
			request.Timeout = 10000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Sets the description of the Vault Item
		/// </summary>
		public static async Task<IRestResponse> EditDescriptionVaultItemAsync(int itemId, string newDescription)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/description", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			// No length or content check is done; the description text is sent exactly as passed.
			request.AddQueryParameter("newDescription", newDescription);
			request.Timeout = 10000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Moves a Vault Item to a different parent (folder)
		/// </summary>
		public static async Task<IRestResponse> MoveVaultItemAsync(int itemId, int? parentItemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/item/move", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			// ToString on a null int? returns an empty string, so a null destination still sends
			// the parentItemId key, with an empty value, rather than leaving it out.
			request.AddQueryParameter("parentItemId", parentItemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Checks if a folder where the trashed item was is still availabel
		/// </summary>
		public static async Task<IRestResponse<int>> CheckRestoreLocationAsync(int parentItemID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// The server's answer comes back as an int in Data; this method gives it no meaning,
			// so the caller interprets it.
			RestRequest request = new RestRequest("api/vault/item/checkRestoreLocation", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddParameter("parentItemID", parentItemID);
			request.Timeout = 30000;
			
			// Uses ExecuteTaskAsync rather than ExecuteGetTaskAsync, so the GET comes only from
			// the Method.GET set on the request above.
			IRestResponse<int> response = await client.ExecuteTaskAsync<int>(request);

			return response;
		}

		/// <summary>
		/// Creates a new folder in the Vault
		/// </summary>
		public static async Task<IRestResponse<FolderCreatedResponse>> CreateNewFolderAsync(NewFolderParam newFolderParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);
			RestRequest request = new RestRequest("api/vault/folder", Method.POST);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddBody(newFolderParam);
			request.Timeout = 15000;
			
			// The created folder's details come back deserialized into FolderCreatedResponse in
			// Data.
			IRestResponse<FolderCreatedResponse> response = await client.ExecuteTaskAsync<FolderCreatedResponse>(request);

			return response;
		}

		/// <summary>
		/// Gets the list of subfolders of the parentItemId specified, in the Vault
		/// </summary>
		public static async Task<IRestResponse<List<TPVaultItem>>> GetSubfoldersAsync(int? itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/vault/folder/getSubfolders", Method.GET);

			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// Unlike MoveVaultItemAsync, the nullable id is handed to AddParameter as is, without
			// converting it to text first, so how a null is sent is left to RestSharp.
			request.AddParameter("itemId", itemId);
			request.Timeout = 30000;
			
			IRestResponse<List<TPVaultItem>> response = await client.ExecuteGetTaskAsync<List<TPVaultItem>>(request);

			return response;
		}

		/// <summary>
		/// Moves a Vault Folder to the TrashCan
		/// </summary>
		public static async Task<IRestResponse> TrashFolderAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Trash and restore are PUTs that leave the item in place, while DeleteFolderAsync
			// uses HTTP DELETE; trash and restore name the query key itemID, delete names it
			// itemId.
			RestRequest request = new RestRequest("api/vault/folder/trash", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Restore a Vault Folder back from the TrashCan
		/// </summary>
		public static async Task<IRestResponse> RestoreFolderAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Mirrors TrashFolderAsync on the restore path; the same itemID key and 30-second
			// timeout are used.
			RestRequest request = new RestRequest("api/vault/folder/restore", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Permanently deletes a Vault Folder
		/// </summary>
		public static async Task<IRestResponse> DeleteFolderAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// The key is spelled itemId here, lower-case d, unlike the trash and restore calls;
			// keep each spelling as the endpoint expects.
			RestRequest request = new RestRequest("api/vault/folder/delete", Method.DELETE);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemId", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Moves a Vault File to the TrashCan
		/// </summary>
		public static async Task<IRestResponse> TrashFileAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// File operations mirror the folder ones with file in place of folder in the path,
			// including the same itemID and itemId key spellings.
			RestRequest request = new RestRequest("api/vault/file/trash", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Restores a Vault File back from the TrashCan
		/// </summary>
		public static async Task<IRestResponse> RestoreFileAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Restores a file through a PUT with the id in the query string, matching
			// RestoreFolderAsync.
			RestRequest request = new RestRequest("api/vault/file/restore", Method.PUT);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemID", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		/// <summary>
		/// Permanently deletes a Vault File
		/// </summary>
		public static async Task<IRestResponse> DeleteFileAsync(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Permanent file deletion uses HTTP DELETE with the lower-case itemId key, like
			// DeleteFolderAsync.
			RestRequest request = new RestRequest("api/vault/file/delete", Method.DELETE);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddQueryParameter("itemId", itemId.ToString());
			request.Timeout = 30000;
			
			return await client.ExecuteTaskAsync(request);
		}

		/// <summary>
		/// Permanently deletes all items in the Trash
		/// </summary>
		public static async Task<IRestResponse> DeleteAllTrashAsync()
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);
			// Sends no item id, so what is emptied is decided by the AuthToken header alone; it
			// allows 15 seconds, half of what the single-item deletes allow.
			RestRequest request = new RestRequest("api/vault/item/deleteAll", Method.DELETE);

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.Timeout = 15000;
			
			return await client.ExecuteTaskAsync(request);
		}
		
		/// <summary>
		/// Gets the authentication token for a given user and password.  This token is used in every
		/// other request.
		/// </summary>
		public static async System.Threading.Tasks.Task<RestSharp.IRestResponse<PrideTor.AuthTokenWrapper>> GetLoginResponse(string email, string password)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);
			// No token exists yet, so the credentials go as HTTP basic authentication set on the
			// client; RestSharp adds the Authorization header when the request runs.
			client.Authenticator = new HttpBasicAuthenticator(email, password);
			RestRequest request = new RestRequest("api/token", Method.POST);
			request.Timeout = 25000;

			// On success Data holds the AuthTokenWrapper. Storing its token in
			// AppSettings.AuthToken is left to the caller, and methods that read
			// AppSettings.AuthToken send whatever it holds at the time.
			return await client.ExecutePostTaskAsync<PrideTor.AuthTokenWrapper>(request);
		}

		// Threads

		/// <summary>
		/// Gets Conversations from the API
		/// </summary>
		public static async Task<IRestResponse<List<TPThread>>> GetThreadsPaged(GetThreadsPagedParam getThreadsPagedParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/threads/GetThreadsPaged", Method.GET);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// All three fields go into the query string, ThreadID included, alongside the page
			// number and size.
			request.AddParameter("PageNumber", getThreadsPagedParam.PageNumber);
			request.AddParameter("PageSize", getThreadsPagedParam.PageSize);
			request.AddParameter("ThreadID", getThreadsPagedParam.ThreadID);
			request.Timeout = 15000;
			
			IRestResponse<List<TPThread>> response = await client.ExecuteGetTaskAsync<List<TPThread>>(request);

			return response;
		}

		/// <summary>
		/// Fetches a page of items in one thread; MostRecent and CheckForNew are passed through as
		/// query values, and this method does not interpret them.
		/// </summary>
		public static async Task<IRestResponse<List<ThreadItem>>> GetThreadItemsPaged(GetThreadItemsPagedParam getThreadItemsPagedParam)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request =
				new RestRequest("api/ThreadItems/GetThreadItemsPaged", Method.GET);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddParameter("MostRecent", getThreadItemsPagedParam.MostRecent);
			request.AddParameter("PageSize", getThreadItemsPagedParam.PageSize);
			request.AddParameter("ThreadID", getThreadItemsPagedParam.ThreadID);
			request.AddParameter("CheckForNew", getThreadItemsPagedParam.CheckForNew);
			request.Timeout = 15000;
			
			IRestResponse<List<ThreadItem>> response = await client.ExecuteGetTaskAsync<List<ThreadItem>>(request);

			return response;
		}

		public static async Task<IRestResponse<ThreadItem>> GetThreadViewItemAsync(int itemID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request =
				new RestRequest("api/ThreadItems/GetThreadViewItem", Method.GET);
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// The id goes under the query name nItemID, not the itemID used by the vault calls.
			request.AddParameter("nItemID", itemID);
			request.Timeout = 15000;

			IRestResponse<ThreadItem> response = await client.ExecuteGetTaskAsync<ThreadItem>(request);

			return response;
		}

		/// <summary>
		/// The token comes from the argument and is sent as an authToken query value rather than a
		/// header, so AppSettings is not read.
		/// </summary>
		public static async Task<IRestResponse<List<TPThread>>> GetConversationsResponse(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/threads/GetThreads", Method.GET);
			request.AddParameter("authToken", authToken);
			request.Timeout = 30000;
			
			IRestResponse<List<TPThread>> response = await client.ExecuteGetTaskAsync<List<TPThread>>(request);

			return response;
		}

		/// <summary>
		/// Same as GetConversationsResponse plus a searchTerm query value; both carry the token in
		/// the query string.
		/// </summary>
		public static async Task<IRestResponse<List<TPThread>>> GetConversationsWithSearchTerm(string authToken, string searchTerm)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/threads/GetThreadsWithSearchTerm", Method.GET);
			request.AddParameter("authToken", authToken);
			request.AddParameter("searchTerm", searchTerm);
			request.Timeout = 30000;
			
			IRestResponse<List<TPThread>> response = await client.ExecuteGetTaskAsync<List<TPThread>>(request);

			return response;
		}

		public async static Task<IRestResponse<List<ThreadItem>>> GetConversationFullAsync(int threadID, string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/AndroidConversation/GetFull", Method.GET);
			// This endpoint reads the token from a TPAuthToken header rather than AuthToken, and
			// the value comes from the argument.
			request.AddHeader("TPAuthToken", authToken);
			request.AddParameter("threadID", threadID);
			request.Timeout = 30000;

			IRestResponse<List<ThreadItem>> response = await client.ExecuteGetTaskAsync<List<ThreadItem>>(request);

			return response;
		}

		/// <summary>
		/// Calls the same GetFull path as GetConversationFullAsync; the only difference is the
		/// optional OldestTicks header.
		/// </summary>
		public async static Task<IRestResponse<List<ThreadItem>>> GetConversationPartialAsync(int threadID, string authToken, DateTime? dtOldest)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/AndroidConversation/GetFull", Method.GET);
			request.AddHeader("TPAuthToken", authToken);
			request.AddParameter("threadID", threadID);

			// When dtOldest is null no OldestTicks header is sent, and the request is identical to
			// GetConversationFullAsync.
			if (dtOldest.HasValue)
			{
				// Ticks count 100-nanosecond units, 10,000,000 per second, and ignore
				// DateTime.Kind, so the value is sent as decimal text with no time-zone
				// conversion.
				var oldestTicks = dtOldest.Value.Ticks;
				request.AddHeader("OldestTicks", oldestTicks.ToString());
			}
			
			request.Timeout = 30000;

			IRestResponse<List<ThreadItem>> response = await client.ExecuteGetTaskAsync<List<ThreadItem>>(request);

			return response;
		}

		public static async Task<IRestResponse> GetNewConvesationResponseAsync(string authToken, string subject, string message)
		{
			// The token goes inside the JSON body as AuthToken, not as a header; the three
			// arguments are copied into the param object.
			NewThreadParam newThreadParam = new NewThreadParam()
			{
				AuthToken = authToken,
				Subject = subject,
				Message = message
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Sends a POST that creates the thread; the response is untyped, so only status and
			// raw content come back.
			RestRequest request = new RestRequest("api/Threads", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newThreadParam);
			request.Timeout = 15000;

			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		public static async Task<IRestResponse> GetReplyResponse(string authToken, int nThreadID, string sMessage)
		{
			// Same body-token pattern as the new-thread call; ThreadID picks the thread the reply
			// is added to.
			NewReplyParam newReplyParam = new NewReplyParam()
			{
				AuthToken = authToken,
				ThreadID = nThreadID,
				Message = sMessage
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/Reply", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newReplyParam);
			request.Timeout = 15000;

			IRestResponse response = await client.ExecuteTaskAsync(request);

			return response;
		}

		public static async Task<IRestResponse<string>> GetSasUrl(int attachmentId, string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/Attachment/GetSasUrl", Method.GET);
			// The caller's token goes in an AuthToken header and the attachment id as a query
			// value; Data holds the returned URL string.
			request.AddHeader("AuthToken", authToken);
			request.AddParameter("attachmentID", attachmentId);
			request.Timeout = 10000;
			
			IRestResponse<string> response = await client.ExecuteTaskAsync<string>(request);

			return response;
		}

		public static async Task<IRestResponse<List<TPCaseAttachment>>> GetAttachmentsLibResponse(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/attachmentsLib/GetCaseAttachments", Method.GET);
			// Sends the caller's token in the AuthToken header and no paging parameters, so the
			// list arrives in one response.
			request.AddHeader("AuthToken", authToken);
			request.Timeout = 30000;
			
			IRestResponse<List<TPCaseAttachment>> response = await client.ExecuteGetTaskAsync<List<TPCaseAttachment>>(request);

			return response;
		}

		public static async Task<IRestResponse<List<string>>> GetAllowedAttachmentExtensions()
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/attachment/GetAllowedAttachmentExtensions", Method.GET);
			// Reads AppSettings.AuthToken instead of taking a token argument; Data is the list of
			// extension strings as the server sends them.
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.Timeout = 30000;
			
			IRestResponse<List<string>> response = await client.ExecuteGetTaskAsync<List<string>>(request);

			return response;
		}

		public static async Task<IRestResponse> PostAttachmentAsync(int threadID, int replyID, string fileName, byte[] fileBytes)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/attachment", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// Thread and reply ids go as headers, since the body is taken up by the multipart
			// file.
			request.AddHeader("ThreadID", threadID.ToString());
			request.AddHeader("ReplyID", replyID.ToString());

			request.AddFile("file", fileBytes, fileName);
			// Forces a multipart/form-data body holding the bytes under the field name "file". No
			// AddBody is used, so the Json format set above does not shape this body, and Timeout
			// is left unset, as in PostJournalAttachmentAsync.
			request.AlwaysMultipartFormData = true;
			
			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse<string>> GetCoparentNameAsync(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/MyAccount/GetCoparentName", Method.GET);
			// The caller's token goes in the TPAuthToken header; Data holds the name as a string.
			request.AddHeader("TPAuthToken", authToken);
			request.Timeout = 15000;

			IRestResponse<string> response = await client.ExecuteTaskAsync<string>(request);

			return response;
		}

		public static async Task<IRestResponse> GetSubscriptionCheckResponse(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/SubscriptionCheck", Method.GET);
			// The token travels as a query value, and the untyped response means callers judge the
			// result from status code or raw content only.
			request.AddQueryParameter("authToken", authToken);
			request.Timeout = 15000;

			return await client.ExecuteGetTaskAsync(request);
		}

		public static async Task<IRestResponse<AccountStatusResult>> GetMyAccountStatusAsync(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/MyAccount/GetAccountStatus", Method.GET);
			// The TPAuthToken header carries the caller's token; the awaited response is returned
			// directly with AccountStatusResult in Data.
			request.AddHeader("TPAuthToken", authToken);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync<AccountStatusResult>(request);
		}

		public static async Task<IRestResponse<TPAccountInfo>> GetMyAccountInformationAsync(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/MyAccount/GetAccountInfo", Method.GET);
			// Same header pattern as GetMyAccountStatusAsync, with the result deserialized into
			// TPAccountInfo.
			request.AddHeader("TPAuthToken", authToken);
			request.Timeout = 15000;

			IRestResponse<TPAccountInfo> response = await client.ExecuteTaskAsync<TPAccountInfo>(request);

			return response;
		}

		public static async Task<IRestResponse<UpdateAccountSettingsResult>> SetMyAccountInformationAsync(string authToken, TPAccountInfo newInfo)
		{
			RestClient myClient = new RestClient(AppSettings.ApiBaseUrl);
			RestRequest myRequest = new RestRequest("api/MyAccount", Method.POST);

			myRequest.AddHeader("TPAuthToken", authToken);
			// RequestFormat is set before AddBody below, so the TPAccountInfo is serialized as
			// JSON; the reply is typed as UpdateAccountSettingsResult in Data.
			myRequest.RequestFormat = DataFormat.Json;
			myRequest.Timeout = 15000;

			myRequest.AddBody(newInfo);

			return await myClient.ExecuteTaskAsync<UpdateAccountSettingsResult>(myRequest);
		}

		public static async Task<IRestResponse> GetSendPasswordResetResponseAsync(string sEmail)
		{
			// Sends no token at all; only the email travels, inside a JSON body.
			ForgotPasswordParam newParam = new ForgotPasswordParam()
			{
				Email = sEmail
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/ForgotPassword", Method.POST);
			request.Timeout = 15000;
			// Timeout may be set anywhere, but RequestFormat must come before AddBody, as it does
			// here.
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse<ChangePasswordResult>> GetChangePasswordResponseAsync(string authToken, string sCurrentPassword, string sNewPassword)
		{
			// Token, current password and new password all travel in the JSON body; nothing is
			// checked or transformed here.
			ChangePasswordParam newParam = new ChangePasswordParam()
			{
				AuthToken = authToken,
				CurrentPassword = sCurrentPassword,
				NewPassword = sNewPassword
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/ChangePassword", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.Timeout = 15000;
			request.AddBody(newParam);

			return await client.ExecuteTaskAsync<ChangePasswordResult>(request);
		}

		public static async Task<IRestResponse<BaseApiResult>> CancelSubscriptionAsync(string authToken, string subscriptionID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/Subscription/Cancel", Method.GET);

			// A GET on the Subscription/Cancel path: the subscription id goes in the query string
			// and the token in the TPAuthToken header.
			request.AddHeader("TPAuthToken", authToken);
			request.AddQueryParameter("subscriptionID", subscriptionID);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync<BaseApiResult>(request);
		}

		public static async Task<IRestResponse<BaseApiResult>> CreateBraintreeSubscriptionAsync(CreateSubscriptionParam subscriptionObject, string email, string password)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);
			RestRequest request = new RestRequest("api/Braintree/CreateSubscription", Method.POST);
			// Authenticates with basic credentials, as GetLoginResponse does, instead of a token;
			// the authenticator sits on the client and is applied when the call executes, so
			// setting it after building the request works.
			client.Authenticator = new HttpBasicAuthenticator(email, password);

			request.Timeout = 30000;
			request.RequestFormat = DataFormat.Json;
			request.AddBody(subscriptionObject);

			// ExecutePostTaskAsync sends the request as a POST; Data holds BaseApiResult.
			return await client.ExecutePostTaskAsync<BaseApiResult>(request);
		}

		public static async Task<IRestResponse> GetRecordRequestResponseAsync(string authToken, string emailTo)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/conversationReport", Method.POST);
			request.RequestFormat = DataFormat.Json;
			// The report is requested by a POST with no body: the token and the destination email
			// both go as headers.
			request.AddHeader("AuthToken", authToken);
			request.AddHeader("Email", emailTo);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		// Calendar
		public static async Task<IRestResponse<List<TPCalendarEntry>>> GetCalendarEventsAsync(string authToken, DateTime startTimeUTC, DateTime endTimeUTC)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent/GetCalendarEvents", Method.GET);
			request.AddHeader("AuthToken", authToken);
			// Both bounds go as Ticks in headers, and Ticks ignore DateTime.Kind, so values not
			// already in UTC are sent unconverted; one hour is 36,000,000,000 ticks.
			request.AddHeader("StartTimeUTC", startTimeUTC.Ticks.ToString());
			request.AddHeader("EndTimeUTC", endTimeUTC.Ticks.ToString());
			request.Timeout = 30000;

			IRestResponse<List<TPCalendarEntry>> response = await client.ExecuteGetTaskAsync<List<TPCalendarEntry>>(request);

			return response;
		}

		public static async Task<IRestResponse<List<TPCalendarEntry>>> GetCalendarEventsForDateAsync(string authToken, DateTime date)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent/GetCalendarEventsForDay", Method.GET);
			request.AddHeader("AuthToken", authToken);
			// The full Ticks of date are sent, so any time-of-day part is included; nothing here
			// truncates it to the start of the day.
			request.AddHeader("DateTicks", date.Ticks.ToString());
			request.Timeout = 30000;
			
			IRestResponse<List<TPCalendarEntry>> response = await client.ExecuteGetTaskAsync<List<TPCalendarEntry>>(request);

			return response;
		}

		public static async Task<IRestResponse<TPCalendarEntry>> GetCalendarEventAsync(string authToken, int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent/GetCalendarEvent", Method.GET);
			request.AddHeader("AuthToken", authToken);
			// The id goes in an ItemID header, not in the query string as the vault calls send
			// theirs.
			request.AddHeader("ItemID", itemId.ToString());
			request.Timeout = 30000;
			
			IRestResponse<TPCalendarEntry> response = await client.ExecuteGetTaskAsync<TPCalendarEntry>(request);

			return response;
		}

		public static async Task<IRestResponse> InsertCalendarEventAsync(string authToken, string subject, string notes, DateTime startTime, DateTime endTime, bool isMultiDay)
		{
			// Token and every event field go in the JSON body; IsMultiDay is sent as passed and is
			// not derived from startTime and endTime.
			NewCalendarEventParam newParam = new NewCalendarEventParam()
			{
				AuthToken = authToken,
				Subject = subject,
				Notes = notes,
				StartTime = startTime,
				EndTime = endTime,
				IsMultiDay = isMultiDay
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse> UpdateCalendarEventAsync(string authToken, int itemId, string subject, string notes, DateTime startTime, DateTime endTime)
		{
			EditCalendarEventParam newParam = new EditCalendarEventParam()
			{
				AuthToken = authToken,
				ItemID = itemId,
				Subject = subject,
				Notes = notes,
				StartTime = startTime,
				EndTime = endTime
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Updates POST to a separate calendarEventUpdate path rather than using PUT; ItemID in
			// the body picks the event, and IsMultiDay is not part of an edit.
			RestRequest request = new RestRequest("api/calendarEventUpdate", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse> DeleteCalendarEventAsync(string authToken, int itemId)
		{
			DeleteCalendarEventParam newParam = new DeleteCalendarEventParam()
			{
				AuthToken = authToken,
				ItemID = itemId
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Deletion is also a POST with token and id in the JSON body, not an HTTP DELETE.
			RestRequest request = new RestRequest("api/calendarEventDelete", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse<List<DateTime>>> GetDaysWithNewEntriesAsync(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent/GetDaysWithNewEntries", Method.GET);
			// The token header is the only input; Data holds the returned days as a list of
			// DateTime values.
			request.AddHeader("AuthToken", authToken);
			request.Timeout = 30000;

			IRestResponse<List<DateTime>> response = await client.ExecuteGetTaskAsync<List<DateTime>>(request);

			return response;
		}

		public static async Task<IRestResponse<int>> GetNewEventsCountAsync(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/calendarEvent/GetNewEventsCount", Method.GET);
			// Data holds a single count deserialized as an int; the token header is the only
			// input.
			request.AddHeader("AuthToken", authToken);
			request.Timeout = 30000;
			
			IRestResponse<int> response = await client.ExecuteGetTaskAsync<int>(request);

			return response;
		}

		public static async Task<IRestResponse> SendCalendarReportRequestAsync(string authToken, string emailTo)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Same header-only POST shape as the conversation report request, on the
			// calendarReport path.
			RestRequest request = new RestRequest("api/calendarReport", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", authToken);
			request.AddHeader("Email", emailTo);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse<string>> GetCalendarRecordSinglePrice()
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// Sends no token or parameters; Data holds the price as text, not a number, so callers
			// format or parse it themselves.
			RestRequest request = new RestRequest("api/CalendarRecordPurchase/GetCalendarRecordSinglePrice", Method.GET);
			request.Timeout = 15000;

			return await client.ExecuteGetTaskAsync<string>(request);
		}

		public static async Task<IRestResponse<CalendarRecordHasPurchaseResult>> HasCalendarRecordPurchaseAsync(int nUserID)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/CalendarRecordPurchase/HasPurchase", Method.GET);
			// Identifies the user by nUserID in the query string instead of a token.
			request.AddQueryParameter("nUserID", nUserID.ToString());
			request.Timeout = 15000;

			return await client.ExecuteGetTaskAsync<CalendarRecordHasPurchaseResult>(request);
		}

		public static async Task<IRestResponse<CalendarRecordPurchaseResult>> PurchaseCalendarRecordAsync(CalendarRecordPurchaseParam p)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);
			// The path is used as written, trailing slash included; the purchase details go in the
			// JSON body with no token header, and 20 seconds are allowed.
			RestRequest request = new RestRequest("api/CalendarRecordPurchase/", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(p);
			request.Timeout = 20000;

			return await client.ExecuteTaskAsync<CalendarRecordPurchaseResult>(request);
		}

		//Journal
		public static async Task<IRestResponse<List<TPJournalEntry>>> GetJournalEntries(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalEntry/GetJournalEntries", Method.GET);
			// Sends no paging parameters, so all entries come back in one response.
			request.AddHeader("AuthToken", authToken);
			request.Timeout = 30000;

			return await client.ExecuteGetTaskAsync<List<TPJournalEntry>>(request);
		}

		public static async Task<IRestResponse<int>> GetJournalEntriesCount(string authToken)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			// The count is read from the JournalReport path, unlike the other journal entry calls,
			// which use JournalEntry.
			RestRequest request = new RestRequest("api/JournalReport/GetJournalCount", Method.GET);
			request.AddHeader("AuthToken", authToken);
			request.Timeout = 30000;

			return await client.ExecuteGetTaskAsync<int>(request);
		}

		public static async Task<IRestResponse> InsertJournalEntryAsync(string message)
		{
			// Takes no token argument: AppSettings.AuthToken is copied into the body when the
			// param object is built, so it must be stored before this call.
			NewJournalEntryParam newParam = new NewJournalEntryParam()
			{
				AuthToken = AppSettings.AuthToken,
				Message = message
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalEntry", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse> UpdateJournalEntryAsync(int journalEntryID, string newEntryText)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalEntry/Update", Method.PUT);
			request.RequestFormat = DataFormat.Json;

			// Here the token travels as a header while the id and new text go in the JSON body,
			// unlike insert and delete, which put the token in the body.
			UpdateJournalEntryParam updateParam = new UpdateJournalEntryParam()
			{
				JournalEntryID = journalEntryID,
				Message = newEntryText
			};

			request.AddHeader("AuthToken", AppSettings.AuthToken);
			request.AddBody(updateParam);
			request.Timeout = 10000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse> DeleteJournalEntryAsync(int itemId)
		{
			// Deletes by POST to JournalEntryDelete with token and id in the JSON body, the same
			// pattern as calendar deletes.
			DeleteJournalEntryParam newParam = new DeleteJournalEntryParam()
			{
				AuthToken = AppSettings.AuthToken,
				ItemID = itemId
			};
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalEntryDelete", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddBody(newParam);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse<List<TPJournalAttachment>>> GetJournalEntryAttachments(int itemId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalAttachment/GetAttachmentsForEntry", Method.GET);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", AppSettings.AuthToken);
			// On this GET the entry id travels only in the JournalEntryID header, not in the query
			// string.
			request.AddHeader("JournalEntryID", itemId.ToString());
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync<List<TPJournalAttachment>>(request);
		}

		public static async Task<IRestResponse> PostJournalAttachmentAsync(string authToken, int journalEntryId, string fileName, byte[] fileBytes)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalAttachment", Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", authToken);
			// Like PostAttachmentAsync, but the token comes from the argument and only
			// JournalEntryID is added as a header; Timeout is left unset there as well.
			request.AddHeader("JournalEntryID", journalEntryId.ToString());

			request.AddFile("file", fileBytes, fileName);
			request.AlwaysMultipartFormData = true;

			return await client.ExecuteTaskAsync(request);
		}

		public static async Task<IRestResponse> GetJournalAttachmentDelete(string authToken, int journalAttachmentId, int journalEntryId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalAttachment/GetAttachmentDelete", Method.GET);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", authToken);
			request.AddHeader("JournalAttachmentID", journalAttachmentId.ToString());
			request.AddHeader("JournalEntryID", journalEntryId.ToString());
			request.Timeout = 15000;

			// Deletion is requested by a GET with both ids in headers; the response is
			// deserialized as a list of TPJournalAttachment but returned as plain IRestResponse,
			// so callers see only status and raw content.
			return await client.ExecuteTaskAsync<List<TPJournalAttachment>>(request);
		}

		public static async Task<IRestResponse<string>> GetJournalAttachmentSasUrl(string authToken, int journalAttachmentId)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/JournalAttachment/GetSasUrl", Method.GET);
			request.RequestFormat = DataFormat.Json;
			request.AddHeader("AuthToken", authToken);
			// The attachment id goes as a header, whereas GetSasUrl sends attachmentID as a query
			// value; Data holds the returned URL string.
			request.AddHeader("JournalAttachmentID", journalAttachmentId.ToString());
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync<string>(request);
		}

		public static async Task<IRestResponse> GetJournalRecordRequestResponseAsync(string authToken, string emailTo)
		{
			RestClient client = new RestClient(AppSettings.ApiBaseUrl);

			RestRequest request = new RestRequest("api/journalReport", Method.POST);
			request.RequestFormat = DataFormat.Json;
			
			// Header-only POST on the journalReport path, matching the conversation and calendar
			// report calls.
			request.AddHeader("AuthToken", authToken);
			request.AddHeader("Email", emailTo);
			request.Timeout = 15000;

			return await client.ExecuteTaskAsync(request);
		}
	}
}
