/*
 * Turns each document-store operation the app needs into one HTTP call through the shared
 * BaseApiService. Listings, search, preview and account reads use GetAsync; sharing, folder
 * creation, upload and attachment steps use PostAsync; star, rename, description, move, trash and
 * restore use PutAsync; and permanent removal uses DeleteAsync. Each method builds its own query
 * dictionary from its arguments, names a controller path and action, and returns the
 * ApiRequestResult from BaseApiService. That result is typed with the payload where data comes
 * back and untyped where only success matters. The class keeps no state besides the injected
 * service, so its methods need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.DTOs.Vault.Results;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Helpers;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    /// <summary>
    /// Wraps the document store's server endpoints for the app. Every method catches any exception
    /// and hands it to ApiServiceExceptionHelper.HandleException, so callers get an
    /// ApiRequestResult back rather than an exception and must check that result themselves. Every
    /// call passes apiVersion 1 and a timeout value of 60000, so changing one of those here affects
    /// only that single call.
    /// </summary>
    public class VaultApiService
    {
        /// <summary>
        /// The only state the class holds; every method forwards to it, and no request data is kept
        /// between calls.
        /// </summary>
        private readonly BaseApiService _baseApiService;
        /// <summary>
        /// Stores the service without a null check. If null is passed, construction still succeeds,
        /// and each later call throws NullReferenceException inside its try block, which the catch
        /// turns into a failed ApiRequestResult instead of a crash.
        /// </summary>
        public VaultApiService(BaseApiService baseApiService)
        {
            _baseApiService = baseApiService;
        }

        /// <summary>
        /// Requests one page of the children of ParentItemID, passing the paging and sorting fields
        /// straight through as query values. The keys here are PascalCase, unlike the camelCase
        /// keys in most other methods, so each key must keep the exact spelling its endpoint was
        /// written for.
        /// </summary>
        public async Task<ApiRequestResult<List<VaultItem>>> GetFileItemsAsync(GetVaultItemsParam getVaultItemsParam)
        {
            // The dictionary is built inside the try. A null getVaultItemsParam therefore throws
            // when its properties are read, and that is caught and returned as a failed result,
            // just like a failed request.
            try
            {
                // Awaiting inside the try means a faulted task from GetAsync is caught here as
                // well; returning the task without await would let such a failure escape this
                // catch.
                return await _baseApiService.GetAsync<List<VaultItem>>(apiVersion: 1,
                                                                       controller: "vault/file",
                                                                       method: "getFileItems",
                                                                       queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "PageNumber", getVaultItemsParam.PageNumber },
                                                                            { "PageSize", getVaultItemsParam.PageSize },
                                                                            { "SortColumn", getVaultItemsParam.SortColumn },
                                                                            { "SortDirection", getVaultItemsParam.SortDirection },
                                                                            { "ParentItemID", getVaultItemsParam.ParentItemID }
                                                                       },
                                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                // A failure from reading the argument, from starting the request or from the
                // awaited task all land here. Each comes back as the same
                // ApiRequestResult<List<VaultItem>> type that the success path returns.
                return ApiServiceExceptionHelper.HandleException<List<VaultItem>>(e);
            }
        }

        /// <summary>
        /// Takes the same parameter type as GetFileItemsAsync but sends only ParentItemID, under
        /// the camelCase key parentItemID. Any PageNumber, PageSize or sort values the caller set
        /// are not sent.
        /// </summary>
        public async Task<ApiRequestResult<List<VaultItem>>> GetStarredItemsAsync(GetVaultItemsParam getVaultItemsParam)
        {
            try
            {
                return await _baseApiService.GetAsync<List<VaultItem>>(apiVersion: 1,
                                                                       controller: "vault/item",
                                                                       method: "getStarredItems",
                                                                       queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "parentItemID", getVaultItemsParam.ParentItemID }
                                                                       },
                                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<VaultItem>>(e);
            }
        }

        /// <summary>
        /// Takes no arguments and passes null for the query dictionary, so the request carries
        /// nothing from the client to narrow the list; the result is whatever getTrashedItems
        /// returns.
        /// </summary>
        public async Task<ApiRequestResult<List<VaultItem>>> GetTrashedVaultItemsAsync()
        {
			try
			{
                return await _baseApiService.GetAsync<List<VaultItem>>(apiVersion: 1,
                                                                       controller: "vault/item",
                                                                       method: "getTrashedItems",
                                                                       queryParameters: null,
                                                                       timeout: 60000);
			}
			catch (Exception e)
			{
                return ApiServiceExceptionHelper.HandleException<List<VaultItem>>(e);
			}
        }

        /// <summary>
        /// Sends the item id and the ExpiresWhenTicks value unchanged. The payload is typed as
        /// Object, so the caller must interpret or convert the returned data itself.
        /// </summary>
        public async Task<ApiRequestResult<Object>> GetShareLinkAsync(GetVaultShareLinkParam shareLinkParams)
        {
            try
            {
                return await _baseApiService.GetAsync<Object>(apiVersion: 1,
                                                           controller: "vault/share",
                                                           method: "getlink",
                                                           queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "ItemID", shareLinkParams.ItemID },
                                                                            { "ExpiresWhenTicks", shareLinkParams.ExpiresWhenTicks }
                                                                       },
                                                           timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<Object>(e);
            }
        }


        /// <summary>
        /// The query key here is vaultItemID, a different spelling from the itemID used by the
        /// item, folder and file actions; each key is kept as written for its own endpoint. Like
        /// GetShareLinkAsync, the payload is an untyped Object.
        /// </summary>
        public async Task<ApiRequestResult<Object>> GetVaultItemDownloadUrl(int itemId)
        {
            try
            {
                return await _baseApiService.GetAsync<Object>(apiVersion: 1,
                                                      controller: "vault/download",
                                                      method: "getDownloadUrl",
                                                      queryParameters: new Dictionary<string, Object>()
                                                      {
                                                                            { "vaultItemID", itemId }
                                                      },
                                                      timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<Object>(e);
            }
        }

        /// <summary>
        /// Same request shape as the download URL call, but the type argument asks GetAsync for a
        /// VaultItemPreviewInfo, so the caller receives a typed model rather than an Object.
        /// </summary>
        public async Task<ApiRequestResult<VaultItemPreviewInfo>> GetVaultItemPreviewInfoAsync(int itemId)
        {
            try
            {
                return await _baseApiService.GetAsync<VaultItemPreviewInfo>(apiVersion: 1,
                                                      controller: "vault/item",
                                                      method: "getPreviewInfo",
                                                      queryParameters: new Dictionary<string, Object>()
                                                      {
                                                                            { "itemID", itemId }
                                                      },
                                                      timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<VaultItemPreviewInfo>(e);
            }
        }



        /// <summary>
        /// searchTerm is passed exactly as given, with no trimming, null check or length check on
        /// the client side, and the searchTrash flag travels with it in the same query.
        /// </summary>
        public async Task<ApiRequestResult<List<VaultItem>>> GetSearchVaultItemsAsync(String searchTerm, Boolean searchTrash)
        {
            try
            {
                return await _baseApiService.GetAsync<List<VaultItem>>(apiVersion: 1,
                                                                       controller: "vault/item",
                                                                       method: "search",
                                                                       queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "searchTerm", searchTerm },
                                                                            { "searchTrash", searchTrash }
                                                                       },
                                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<VaultItem>>(e);
            }
        }

        /// <summary>
        /// Returns a bare int from checkRestoreLocation for the given parent folder id. This code
        /// gives the number no meaning, so callers decide how to act on each value.
        /// </summary>
        public async Task<ApiRequestResult<int>> CheckRestoreLocationAsync(int parentItemId)
        {
            try
            {
                return await _baseApiService.GetAsync<int>(apiVersion: 1,
                                                                       controller: "vault/item",
                                                                       method: "checkRestoreLocation",
                                                                       queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "parentItemID", parentItemId }
                                                                       },
                                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<int>(e);
            }
        }

        /// <summary>
        /// itemId is nullable and goes into the query as it is. When it is null, BaseApiService
        /// decides how that is encoded, and nothing here substitutes a default folder.
        /// </summary>
        public async Task<ApiRequestResult<List<VaultItem>>> GetSubfoldersAsync(int? itemId)
        {
            try
            {
                return await _baseApiService.GetAsync<List<VaultItem>>(apiVersion: 1,
                                                                       controller: "vault/folder",
                                                                       method: "getSubfolders",
                                                                       queryParameters: new Dictionary<string, Object>()
                                                                       {
                                                                            { "itemId", itemId }
                                                                       },
                                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<VaultItem>>(e);
            }
        }

        /// <summary>
        /// Account-level read on the VaultAccount controller rather than one of the vault/ paths.
        /// It sends no query and expects the reply as a VaultQuotaInfo.
        /// </summary>
        public async Task<ApiRequestResult<VaultQuotaInfo>> GetVaultAccountQuotaInfoAsync()
        {
            try
            {
                return await _baseApiService.GetAsync<VaultQuotaInfo>(apiVersion: 1,
                                                          controller: "VaultAccount",
                                                          method: "getQuotaInfo",
                                                          queryParameters: null,
                                                          timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<VaultQuotaInfo>(e);
            }
        }

        /// <summary>
        /// Asks the Attachment controller, outside the vault paths, for the permitted extensions as
        /// strings. The list is returned as received, so any check of a file name against it is
        /// left to the caller.
        /// </summary>
        public async Task<ApiRequestResult<List<String>>> GetAllowedAttachmentExtensions()
        {
            try
            {
                return await _baseApiService.GetAsync<List<String>>(apiVersion: 1,
                                                          controller: "Attachment",
                                                          method: "GetAllowedAttachmentExtensions",
                                                          queryParameters: null,
                                                          timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<String>>(e);
            }
        }

        /// <summary>
        /// Posts the whole ShareEmailParam as the request body and expects no payload back, which
        /// is why it uses the non-generic PostAsync and returns a plain ApiRequestResult. The
        /// query, header and file arguments are all null.
        /// </summary>
        public async Task<ApiRequestResult> PostShareEmailAsync(ShareEmailParam shareEmailParams)
        {
            try
            {
                return await _baseApiService.PostAsync(apiVersion: 1,
                                                       controller: "vault/share",
                                                       method: "sendShareEmail",
                                                       requestDto: shareEmailParams,
                                                       queryParameters: null,
                                                       headerParameters: null,
                                                       file: null,
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Posts the NewFolderParam body to vault/folder with an empty method name. The generic
        /// PostAsync overload used here takes no query or file arguments and reads the reply into a
        /// FolderCreatedResponse.
        /// </summary>
        public async Task<ApiRequestResult<FolderCreatedResponse>> CreateNewFolderAsync(NewFolderParam newFolderParam)
        {
            try
            {
                return await _baseApiService.PostAsync<FolderCreatedResponse>(apiVersion: 1,
                                                                              controller: "vault/folder",
                                                                              method: string.Empty,
                                                                              requestDto: newFolderParam,
                                                                              headerParameters: null,
                                                                              timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<FolderCreatedResponse>(e);
            }
        }

        /// <summary>
        /// Sends FileParam to vault/file with an empty method name and a null file argument, so
        /// only the parameter object travels, not file bytes. The same controller path also serves
        /// getFileItems, trash, restore and delete; here only the POST verb and the empty action
        /// set this request apart from those.
        /// </summary>
        public async Task<ApiRequestResult> VaultUploadFinalizeFileAsync(FileParam fileParam)
        {
            try
            {
                return await _baseApiService.PostAsync(apiVersion: 1,
				                                       controller: "vault/file",
													   method: string.Empty,
													   requestDto: fileParam,
                                                       queryParameters: null,
													   headerParameters: null,
													   file: null,
													   timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Same untyped POST pattern as the finalize call, aimed at vault/attachment with a
        /// VaultAttachmentParam as the body.
        /// </summary>
        public async Task<ApiRequestResult> PostVaultAttachmentAsync(VaultAttachmentParam vaultAttachmentParam)
        {
            try
            {
                return await _baseApiService.PostAsync(apiVersion: 1,
                                                       controller: "vault/attachment",
                                                       method: string.Empty,
                                                       requestDto: vaultAttachmentParam,
                                                       queryParameters: null,
                                                       headerParameters: null,
                                                       file: null,
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Identical in form to PostVaultAttachmentAsync except for the controller path and the
        /// body type, so the two should be kept in step if the shared post arguments change.
        /// </summary>
        public async Task<ApiRequestResult> PostVaultJournalAttachmentAsync(VaultJournalAttachmentParam vaultJournalAttachmentParam)
        {
            try
            {
                return await _baseApiService.PostAsync(apiVersion: 1,
                                                       controller: "vault/journalattachment",
                                                       method: string.Empty,
                                                       requestDto: vaultJournalAttachmentParam,
                                                       queryParameters: null,
                                                       headerParameters: null,
                                                       file: null,
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Although it reads an int back, this issues a POST with a null request body to
        /// VaultAccount. Switching it to GetAsync would change the HTTP verb the server receives.
        /// </summary>
        public async Task<ApiRequestResult<int>> GetVaultAccountAsync()
        {
            try
            {
                return await _baseApiService.PostAsync<int>(apiVersion: 1,
														   controller: "VaultAccount",
														   method: string.Empty,
														   requestDto: null,
														   headerParameters: null,
														   timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<int>(e);
            }
        }

        /// <summary>
        /// Unlike the other methods, this passes its arguments by position and gives the version as
        /// the enum value APIVersion.V1 rather than the literal 1. The controller is "Vault"
        /// instead of a vault/ path. The size travels in a string-to-String dictionary after
        /// ToString, not in the object-valued dictionaries used elsewhere.
        /// </summary>
        public async Task<ApiRequestResult<VaultUploadTokenResult>> GetVaultUploadTokenAsync(Int64 fileSizeBytes)
        {
            try
            {
                // Because none of these six arguments is named, their meaning rests entirely on
                // the parameter order of the overload the enum selects. A reordering there would
                // silently shift the dictionary or the 60000 timeout into other slots.
                return await _baseApiService.PostAsync<VaultUploadTokenResult>(APIVersion.V1,
                                                                               "Vault",
                                                                               "uploadtoken",
                                                                               null,
                                                                               new Dictionary<string, String>()
                                                                               {
                                                                                   { "FileSizeBytes", fileSizeBytes.ToString() }
                                                                               },
                                                                               60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<VaultUploadTokenResult>(e);
            }
        }

        /// <summary>
        /// A PUT with no body; both values go in the query. isStarred is converted with
        /// Boolean.ToString, which gives "True" or "False", while itemID stays an int. For item 42
        /// being starred, the query holds itemID 42 and isStarred "True".
        /// </summary>
        public async Task<ApiRequestResult> StarVaultItemAsync(int itemId, Boolean isStarred)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                              controller: "vault/item",
                                                              method: "star",
                                                              bodyParameter: null,
                                                              queryParameters: new Dictionary<string, Object>()
                                                              {
                                                                            { "itemID", itemId },
                                                                            { "isStarred", isStarred.ToString() }
                                                              },
                                                              timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// The new name is sent as a query value with no client-side check, so a null, empty or
        /// duplicate name reaches the server unchanged. Whether the server refuses it or the
        /// request fails, the caller receives an ApiRequestResult.
        /// </summary>
        public async Task<ApiRequestResult> RenameVaultItemAsync(int itemId, String newFileName)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                      controller: "vault/item",
                                                      method: "rename",
                                                      bodyParameter: null,
                                                      queryParameters: new Dictionary<string, Object>()
                                                      {
                                                                            { "itemID", itemId },
                                                                            { "newName", newFileName }
                                                      },
                                                      timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Same PUT pattern as the rename call, with the text carried under the newDescription key
        /// instead of newName.
        /// </summary>
        public async Task<ApiRequestResult> EditDescriptionVaultItemAsync(int itemId, String newDescription)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                      controller: "vault/item",
                                                      method: "description",
                                                      bodyParameter: null,
                                                      queryParameters: new Dictionary<string, Object>()
                                                      {
                                                                            { "itemID", itemId },
                                                                            { "newDescription", newDescription }
                                                      },
                                                      timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// parentItemId is converted with ToString before it enters the query, while itemID is
        /// added as an int. For item 7 moved under folder 12, the query holds itemID 7 and
        /// parentItemId "12". The key is spelled with a lowercase "Id", unlike itemID.
        /// </summary>
        public async Task<ApiRequestResult> MoveVaultItemAsync(int itemId, int? parentItemId)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                      controller: "vault/item",
                                                      method: "move",
                                                      bodyParameter: null,
                                                      queryParameters: new Dictionary<string, Object>()
                                                      {
                                                                            { "itemID", itemId },
                                                                            { "parentItemId", parentItemId.ToString() }
                                                      },
                                                      timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Trash and restore go to vault/folder here and to vault/file in TrashFileAsync and
        /// RestoreFileAsync. The controller path, not the id, chooses folder or file handling, so
        /// the caller must use the variant that matches the item's kind.
        /// </summary>
        public async Task<ApiRequestResult> TrashFolderAsync(int itemId)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                       controller: "vault/folder",
                                                       method: "trash",
                                                       bodyParameter: null,
                                                       queryParameters: new Dictionary<string, Object>()
                                                       {
                                                                            { "itemID", itemId }
                                                       },
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Reverses TrashFolderAsync through the same controller using the restore action.
        /// CheckRestoreLocationAsync is a separate request that this method does not make.
        /// </summary>
        public async Task<ApiRequestResult> RestoreFolderAsync(int itemId)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                       controller: "vault/folder",
                                                       method: "restore",
                                                       bodyParameter: null,
                                                       queryParameters: new Dictionary<string, Object>()
                                                       {
                                                                            { "itemID", itemId }
                                                       },
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// File counterpart of TrashFolderAsync: same verb, action and query key, but the
        /// vault/file controller path.
        /// </summary>
        public async Task<ApiRequestResult> TrashFileAsync(int itemId)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                       controller: "vault/file",
                                                       method: "trash",
                                                       bodyParameter: null,
                                                       queryParameters: new Dictionary<string, Object>()
                                                       {
                                                                            { "itemID", itemId }
                                                       },
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// File counterpart of RestoreFolderAsync, sending the restore action to vault/file with
        /// the same itemID key.
        /// </summary>
        public async Task<ApiRequestResult> RestoreFileAsync(int itemId)
        {
            try
            {
                return await _baseApiService.PutAsync(apiVersion: 1,
                                                       controller: "vault/file",
                                                       method: "restore",
                                                       bodyParameter: null,
                                                       queryParameters: new Dictionary<string, Object>()
                                                       {
                                                                            { "itemID", itemId }
                                                       },
                                                       timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Uses DELETE rather than the PUT of the trash action, with the id in the query and no
        /// body. DeleteFileAsync sends the same request to the file controller.
        /// </summary>
        public async Task<ApiRequestResult> DeleteFolderAsync(int itemId)
        {
            try
            {
                return await _baseApiService.DeleteAsync(apiVersion: 1,
                                                         controller: "vault/folder",
                                                         method: "delete",
                                                         queryParameters: new Dictionary<string, Object>()
                                                                    {
                                                                       { "itemID", itemId }
                                                                    },
                                                         timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Same DELETE request as DeleteFolderAsync, sent to vault/file, so it must be used only
        /// for file items.
        /// </summary>
        public async Task<ApiRequestResult> DeleteFileAsync(int itemId)
        {
            try
            {
                return await _baseApiService.DeleteAsync(apiVersion: 1,
                                                         controller: "vault/file",
                                                         method: "delete",
                                                         queryParameters: new Dictionary<string, Object>()
                                                                    {
                                                                       { "itemID", itemId }
                                                                    },
                                                              timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        /// <summary>
        /// Sends a DELETE to the deleteAll action of vault/item with no query at all, so nothing
        /// from the client limits which items the request covers.
        /// </summary>
        public async Task<ApiRequestResult> DeleteAllTrashAsync()
        {
            try
            {
                return await _baseApiService.DeleteAsync(apiVersion: 1,
                                                         controller: "vault/item",
                                                         method: "deleteAll",
                                                         queryParameters: null,
                                                         timeout: 60000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }
    }
}
