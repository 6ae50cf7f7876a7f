using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;

using RestSharp;
using System.Net;
using JaltaRix.Models.Vault.Helpers;

namespace JaltaRix
{
    /// <summary>
    /// Runs queued files one at a time: TempLocalFiles[0] is the next candidate and
    /// _currentVaultUpload is the one in flight, if any.
    /// </summary>
    public class TPVaultUploadManager
    {
        #region Private Members
        public List<TPTempVaultUpload> TempLocalFiles = new List<TPTempVaultUpload>();
        public TPVaultUpload _currentVaultUpload;
        public bool Stopped = true;
        public bool Processing = false;
        public int? AndroidUploadParentItemID;

        private event TPVaultUpload.UploadCompletedEventHandler UploadCompleted;

        public TPVaultUploadManager()
        {
            // Loads the persisted queue up front so a queue left from an earlier session can
            // resume.
            TempLocalFiles = TPTempVaultUploadHelper.GetValidatedExistingFileDictionary();
        }

        public void UpdateTempLocalFiles()
        {
            try
            {
                TempLocalFiles = TPTempVaultUploadHelper.GetValidatedExistingFileDictionary();

                // The false payload tells the list view the queue is still live; the stop paths
                // send true.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateUploadListView", false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion


        #region Public Interface

        /// <summary>
        /// Starts or continues the queue; it returns at once while paused or while an upload is
        /// already running.
        /// </summary>
        public async Task ProcessQueue()
        {
            try
            {
                if (Stopped || Processing)
                {
                    return;
                }

                // An upload that already exists is restarted as it stands, without a new token and
                // without a server block-list check.
                if (_currentVaultUpload != null)
                {
                    Processing = true;
                    await _currentVaultUpload.StartUploadAsync();
                    return;
                }
                else if (TempLocalFiles.Count == 0 || TempLocalFiles == null)
                {
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateUploadListView", true);
                    Stopped = true;
                    Processing = false;
                    return;
                }
                var tempLocalFile = TempLocalFiles[0];
                var gotNewSASToken = false;
                // A file with no blob name or SAS URI has never been given a token, so it fetches
                // one; a file that already has them is treated as partly uploaded.
                if (string.IsNullOrEmpty(tempLocalFile.BlockBlobName) || string.IsNullOrEmpty(tempLocalFile.BlockBlobSasUri))
                {
                    gotNewSASToken = true;
                    var APIResponse = await GetInitialAPIUploadResponse(tempLocalFile);
                    // A BadRequest from the token call is read as a storage-limit refusal, so the
                    // queue pauses instead of skipping the file.
                    if (APIResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "ShowSystemAlert", "Uploading this file exceeds your storage limit. Free up space to resume uploading.");
                        PauseQueue();
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateUploadListView", true);
                        return;
                    }
                    else if (APIResponse.StatusCode == HttpStatusCode.Forbidden || APIResponse.ResponseStatus != ResponseStatus.Completed)
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "ShowSystemAlert", "Error uploading file, please try again.");
                        PauseQueue();
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateUploadListView", true);
                        return;
                    }
                }

                // CreateVaultUpload returns null only if the constructor throws; in that case the
                // file stays queued and Processing stays false.
                var vaultUploadNext = CreateVaultUpload(tempLocalFile);

                if (vaultUploadNext != null)
                {
                    Processing = true;
                    _currentVaultUpload = vaultUploadNext;
                    // OnUploadCompleted is what advances the queue, so without this handler the
                    // queue stops after the first file.
                    _currentVaultUpload.UploadCompleted += OnUploadCompleted;

                    // A fresh token means a fresh blob with no blocks, so only a reused token asks
                    // the server which blocks it already holds.
                    if (gotNewSASToken)
                    {
                        await _currentVaultUpload.StartUploadAsync(false);
                    }
                    else
                    {
                        await _currentVaultUpload.StartUploadAsync(true);
                    }
                }

                tempLocalFile = null;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clears Stopped before processing, since ProcessQueue returns without doing anything
        /// while Stopped is true.
        /// </summary>
        public async Task ResumeQueue()
        {
            try
            {
                Stopped = false;

                UpdateTempLocalFiles();

                await ProcessQueue();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sets the stop flag on the running upload; the chunk in progress still finishes, and the
        /// upload object is kept so it can be resumed.
        /// </summary>
        public void PauseQueue()
        {
            try
            {
                Stopped = true;
                Processing = false;

                if (_currentVaultUpload != null)
                {
                    _currentVaultUpload.Stop();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Asks the server for a blob name and SAS URI sized to the local file, and saves them so a
        /// later run can reuse them.
        /// </summary>
        private async Task<IRestResponse<PrideTor.VaultUploadTokenResult>> GetInitialAPIUploadResponse(TPTempVaultUpload tempLocalFile)
        {
            try
            {
                var streamReader = new System.IO.StreamReader(TPLocalVaultFileHelper.GetOutputPath(tempLocalFile.Guid)); //file path
                var response = await RestHelper.GetVaultUploadTokenAsync(
                        streamReader.BaseStream.Length
                        );
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    return response;
                }
                else if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    return response;
                }
                // Saved only on a completed response; error responses go back to the caller
                // untouched.
                tempLocalFile.BlockBlobName = response.Data.BlobName;
                tempLocalFile.BlockBlobSasUri = response.Data.TokenUri;
                TPTempVaultUploadHelper.UpdateTempLocalFileWithAPIResponse(tempLocalFile.Guid, tempLocalFile.BlockBlobName, tempLocalFile.BlockBlobSasUri);

                return response;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        public bool HasCurrentVaultUpload()
        {
            return _currentVaultUpload == null ? false : true;
        }

        public void EraseCurrentVaultUpload()
        {
            _currentVaultUpload = null;
        }

        public bool IsFileBeingUploaded(TPTempVaultUpload tempLocalFile)
        {
            if (HasCurrentVaultUpload())
            {
                return _currentVaultUpload.BaseFile.Guid == tempLocalFile.Guid ? true : false;
            }
            else
            {
                return false;
            }
        }

        private TPVaultUpload CreateVaultUpload(TPTempVaultUpload tempLocalFile)
        {
            try
            {
                return new TPVaultUpload(tempLocalFile);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }

        }

        /// <summary>
        /// The local record is removed before finalizing, so a finalize failure does not put the
        /// file back in the queue.
        /// </summary>
        protected virtual async void OnUploadCompleted(TPVaultUpload e)
        {
            try
            {
                TPTempVaultUploadHelper.RemoveTempLocalFileByGuid(e.BaseFile.Guid);

                var fileParam = new PrideTor.FileParam()
                {
                    BlobName = e.BaseFile.BlockBlobName,
                    Name = e.BaseFile.FileName,
                    FileSize = e.FileSize,
                    ParentItemID = e.ParentItemID,
                };
                await RestHelper.VaultUploadFinalizeFileAsync(fileParam);

                // Cleared only after the finalize call; until then ProcessQueue sees the finished
                // upload as current.
                _currentVaultUpload = null;
                Processing = false;

                UploadCompleted?.Invoke(e);

                // Reloads the queue from storage so the removed file is gone before the next item
                // is picked.
                UpdateTempLocalFiles();

                await ProcessQueue();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
