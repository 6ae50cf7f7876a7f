/*
 * Calls the server's attachment endpoints: listing the attachment library, asking for an access
 * URL, uploading a file with its thread and reply IDs, and logging a finished download. Each
 * method forwards to the shared BaseApiService and, if the call throws, returns the result built
 * by ApiServiceExceptionHelper instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models.Case;
using ALRITRA.Core.Enums;

namespace JaltaRix.Services.Api
{
    public class MyAttachmentApiService
    {
        /// <summary>
        /// Shared transport given by the constructor; this class keeps no other state.
        /// </summary>
        readonly BaseApiService _baseApiService;

        public MyAttachmentApiService(BaseApiService baseApiService)
        {
            this._baseApiService = baseApiService;
        }

        public async Task<ApiRequestResult<List<CaseAttachment>>> GetAttachmentsLibResponseAsync()
        {
            try
            {
                // GETs attachmentsLib/GetCaseAttachments with no parameters (null) and 30000 as
                // the last argument, returning the list as deserialized.
                return await _baseApiService.GetAsync<List<CaseAttachment>>(APIVersion.V1, "attachmentsLib", "GetCaseAttachments", null, 30000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<List<CaseAttachment>>(e);
            }
        }

        public async Task<ApiRequestResult<object>> GetSasUrlAsync(int attachmentId)
        {
            try
            {
                // The ID is sent under the key "attachmentID" at V2, and the URL comes back
                // untyped as object.
                return await _baseApiService.GetAsync<object>(APIVersion.V2, "Attachment", "GetSasUrl", new Dictionary<string, object>() { { "attachmentID", attachmentId } });
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException<object>(e);
            }
        }

        public async Task<ApiRequestResult> PostAttachmentAsync(int threadID, int replyID, string fileName, byte[] fileBytes)
        {
            try
            {
                // Uploads one file: the IDs are converted to strings for the string dictionary,
                // the file travels as a name and bytes tuple, and 120000 is passed as the last
                // argument.
                return await this._baseApiService.PostAsync(APIVersion.V1, "Attachment", string.Empty, null, null, new Dictionary<string, string>
                {
                   {"ThreadID", threadID.ToString()},
                   {"ReplyID", replyID.ToString()},
                }, new Tuple<string, byte[]>(fileName, fileBytes), 120000);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleException(e);
            }
        }

        public async Task<LogAttachmentDownloadSuccessfulResult> LogSuccessfulAttachmentRequestAsync(LogAttachmentDownloadSuccessfulRequest requestDto)
        {
            try
            {
                // The named arguments send the DTO to Attachment/LogAttachmentDownloadSuccessful
                // at version 1.
                return await this._baseApiService.PostV2Async<LogAttachmentDownloadSuccessfulResult, LogAttachmentDownloadSuccessfulError>(
                    apiVersion: 1, controller: "Attachment", method: "LogAttachmentDownloadSuccessful", requestDto: requestDto);
            }
            catch (Exception e)
            {
                return ApiServiceExceptionHelper.HandleExceptionV2<LogAttachmentDownloadSuccessfulResult, LogAttachmentDownloadSuccessfulError>(e);
            }
        }
    }
}
