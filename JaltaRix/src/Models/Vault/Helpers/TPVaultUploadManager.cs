/*
 * Runs a one-at-a-time upload queue for vault files kept locally as temp records. ProcessQueue
 * takes the first record and asks the API for a blob name and SAS URI if the record has neither.
 * It drops files whose name or extension fails validation, then wraps the record in a
 * TPVaultUpload and starts it. When that upload completes, OnUploadCompleted finalizes the file
 * with the API, deletes the temp record, reloads the list and calls ProcessQueue again, so the
 * queue drains through this loop. The Stopped and Processing flags, set by ResumeQueue and
 * PauseQueue, gate every pass.
 */
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Vault.Requests;
using Xamarin.Forms;

namespace JaltaRix.Models.Vault.Helpers
{
    public class TPVaultUploadManager
    {
        /// <summary>
        /// The upload in progress; PauseQueue leaves it set, so the next ProcessQueue pass resumes
        /// it instead of taking a new record.
        /// </summary>
        public TPVaultUpload _currentVaultUpload;
        /// <summary>
        /// Index 0 is the next record ProcessQueue handles.
        /// </summary>
        public List<TPTempVaultUpload> TempLocalFiles = new List<TPTempVaultUpload>();
        /// <summary>
        /// Starts true, so nothing uploads until ResumeQueue clears it.
        /// </summary>
        public bool Stopped = true;
        /// <summary>
        /// Set once an upload starts and cleared by OnUploadCompleted or PauseQueue; while true,
        /// ProcessQueue returns at once.
        /// </summary>
        public bool Processing = false;
        public int? AndroidUploadParentItemID;

        private readonly VaultApiService _vaultApiService;
        private readonly AzureAppConfigManager _azureAppConfigManager;

        /// <summary>
        /// Raised after a file has been finalized and its temp record removed.
        /// </summary>
        private event TPVaultUpload.UploadCompletedEventHandler UploadCompleted;

        public TPVaultUploadManager()
        {
            // Loads the stored queue at construction; ResumeQueue reloads it again before
            // processing.
            TempLocalFiles = TPTempVaultUploadHelper.GetValidatedExistingFileDictionary();

            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
        }

        public void UpdateTempLocalFiles()
        {
            try
            {
                TempLocalFiles = TPTempVaultUploadHelper.GetValidatedExistingFileDictionary();
                MessagingCenter.Send(Application.Current, "UpdateUploadListView", false);
            }
            catch (Exception e)
            {
                // Failures are reported and swallowed; if loading throws, TempLocalFiles keeps its
                // earlier list.
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task ProcessQueue()
        {
            try
            {
                if (Stopped || Processing)
                    return;

                //process file that was stopped in process
                if (_currentVaultUpload != null)
                {
                    // Resumes the kept upload; the completion handler attached when it was first
                    // started is still on the same object.
                    Processing = true;
                    await _currentVaultUpload.StartUploadAsync(true);
                    return;
                }

                //process each file in the queue
                if (TempLocalFiles.Count == 0 || TempLocalFiles == null)
                {
                    // With nothing left, returns to the stopped state, so only a later ResumeQueue
                    // restarts the queue.
                    MessagingCenter.Send(Application.Current, "UpdateUploadListView", true);
                    Stopped = true;
                    Processing = false;
                    return; //no files to upload
                }

                var tempLocalFile = TempLocalFiles[0];
                var initialUploadNotAttempted = false;
                // Only a record with neither blob name nor SAS URI requests a token; one with
                // either value set skips the request.
                if (string.IsNullOrEmpty(tempLocalFile.BlockBlobName) && string.IsNullOrEmpty(tempLocalFile.BlockBlobSasUri))
                {
                    initialUploadNotAttempted = true;
                    // On success this also writes the blob details into the record and the temp
                    // store, so a later pass for the same file takes the other branch.
                    var initialResponse = await GetInitialAPIUploadResponse(tempLocalFile);

                    // When GetInitialAPIUploadResponse throws, it returns null, which is treated as
                    // a failed request. An error code of 400 is reported to the user as the storage
                    // limit.
                    if (initialResponse == null || !initialResponse.Success)
                    {
                        var initialUploadErrorMessage = initialResponse?.ErrorCode == 400
                            ? "Uploading this file exceeds your storage limit. Free up space to resume uploading."
                            : "Error uploading file, please try again.";
                        await App.AlertAsync(new AlertConfig { Message = initialUploadErrorMessage, Title = "An error has occurred." });
        
                        // The record stays at the head of the queue, so the same file is retried
                        // on the next ResumeQueue.
                        PauseQueue();
                        MessagingCenter.Send(Application.Current, "UpdateUploadListView", true);
                        return;
                    }
                }

                if (!await AttachmentHelper.IsFilenameValid(tempLocalFile.FileName))
                {
                    // Shows the forbidden characters separated by spaces, e.g. a setting of "<>"
                    // becomes "< >".
                    var forbiddenChars = string.Join(" ", AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray());
                    await App.AlertAsync(new AlertConfig { Message = $"{tempLocalFile.FileName} contains characters that are not allowed ({forbiddenChars}).", Title = "An error has occurred." });
        
                    // The invalid file leaves both the in-memory list and the temp store; the next
                    // file does not start until another ProcessQueue call.
                    TempLocalFiles.Remove(tempLocalFile);
                    TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(tempLocalFile.Guid);
                    MessagingCenter.Send(Application.Current, "UpdateUploadListView", true);
                    return;
                }

                if (!await AttachmentHelper.IsExtensionValid(tempLocalFile.FileName))
                {
                    await App.AlertAsync(new AlertConfig { Title = "Error: Unaccepted file type.", Message = "Please save your document as a different file type and try again." });
        
                    // Same removal as for a bad name: in-memory list, temp store, then a list view
                    // refresh.
                    TempLocalFiles.Remove(tempLocalFile);
                    TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(tempLocalFile.Guid);
                    MessagingCenter.Send(Application.Current, "UpdateUploadListView", true);
                    return;
                }

                var vaultUpload = CreateVaultUpload(tempLocalFile);
                // If the upload object cannot be built, the pass ends with Processing false and
                // the record left in place.
                if (vaultUpload == null)
                    return;

                Processing = true;
                _currentVaultUpload = vaultUpload;
                // Attached before the start call so completion reaches OnUploadCompleted, which
                // drives the next file.
                _currentVaultUpload.UploadCompleted += OnUploadCompleted;

                if (initialUploadNotAttempted)
                {
                    await _currentVaultUpload.StartUploadAsync(false);
                }
                else
                {
                    await _currentVaultUpload.StartUploadAsync(true);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task ResumeQueue()
        {
            try
            {
                // Cleared first, since ProcessQueue returns at once while Stopped is set.
                Stopped = false;
                UpdateTempLocalFiles();
                await ProcessQueue();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public void PauseQueue()
        {
            try
            {
                // Clearing Processing lets the next ProcessQueue run; the current upload object is
                // kept and resumed there.
                Stopped = true;
                Processing = false;
                _currentVaultUpload?.Stop();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task<ALRITRA.Core.DTOs.ApiRequestResult<ALRITRA.Core.DTOs.Vault.Results.VaultUploadTokenResult>> GetInitialAPIUploadResponse(TPTempVaultUpload tempLocalFile)
        {
            try
            {
                // The local copy's byte length, read from the reader's stream, is the size sent
                // when requesting an upload token.
                var fileInfo = new StreamReader(TPLocalVaultFileHelper.GetOutputPath(tempLocalFile.Guid));
                var result = await _vaultApiService.GetVaultUploadTokenAsync(fileInfo.BaseStream.Length);

                // On an unsuccessful result the record keeps no blob details and the result goes
                // back for the caller's error message.
                if (!result.Success)
                    return result;

                tempLocalFile.BlockBlobName = result.Value.BlobName;
                tempLocalFile.BlockBlobSasUri = result.Value.TokenUri;
                // Persists the blob details, so reloading the queue from the store keeps them for
                // this file.
                TPTempVaultUploadHelper.UpdateTempLocalFileWithAPIResponse(tempLocalFile.Guid, tempLocalFile.BlockBlobName, tempLocalFile.BlockBlobSasUri);

                return result;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        public bool HasCurrentVaultUpload()
        {
            return _currentVaultUpload != null;
        }

        public void EraseCurrentVaultUpload()
        {
            _currentVaultUpload = null;
        }

        /// <summary>
        /// Compares by Guid, so a record reloaded into a new object still matches the upload in
        /// progress.
        /// </summary>
        public bool IsFileBeingUploaded(TPTempVaultUpload tempLocalFile)
        {
            return HasCurrentVaultUpload() &&
                   _currentVaultUpload.BaseFile.Guid == tempLocalFile.Guid;
        }

        /// <summary>
        /// Reports a construction failure and returns null, which ProcessQueue takes as the end of
        /// the pass.
        /// </summary>
        private static TPVaultUpload CreateVaultUpload(TPTempVaultUpload tempLocalFile)
        {
            try
            {
                return new TPVaultUpload(tempLocalFile);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Async void: exceptions cannot reach the caller, so they are caught and logged here. The
        /// local temp record is removed after the finalize call, so a finalize failure keeps the
        /// file in the queue and clears Processing.
        /// </summary>
        protected virtual async void OnUploadCompleted(TPVaultUpload e)
        {
            try
            {
                // Combines the record's blob name and file name with the size and parent item held
                // by the finished upload.
                var apiParameter = new FileParam()
                {
                    BlobName = e.BaseFile.BlockBlobName,
                    Name = e.BaseFile.FileName,
                    FileSize = e.FileSize,
                    ParentItemID = e.ParentItemID,
                };

                await _vaultApiService.VaultUploadFinalizeFileAsync(apiParameter);
                TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(e.BaseFile.Guid);

                // Cleared before ProcessQueue below; otherwise the Processing check or the resume
                // branch would keep the next file from starting.
                _currentVaultUpload = null;
                Processing = false;

                UploadCompleted?.Invoke(e);
                // Reloads from the store, where the finished record was just removed, so
                // ProcessQueue takes the next file.
                UpdateTempLocalFiles();
                await ProcessQueue();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
                _currentVaultUpload = null;
                Processing = false;
            }
        }
    }
}
