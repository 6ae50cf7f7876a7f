using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.Azure.Storage.Blob;
using RestSharp;
using Xamarin.Forms;
using JaltaRix.Models.Vault.Helpers;


namespace JaltaRix
{
    /// <summary>
    /// Uploads one file to a block blob in fixed-size chunks and commits them in a single block
    /// list at the end.
    /// </summary>
    public class TPVaultUpload
    {
        public delegate void UploadCompletedEventHandler(TPVaultUpload sender);
        public delegate void UploadStatusChangedEventHandler(object sender, UploadStatusEventArgs e);

        public TPTempVaultUpload BaseFile;

        private Stream BlobStream;
        private List<ChunkHeader> ChunkList;
        private bool ShouldStop = false;
        private string UploadGuidValue;

        public int? ParentItemID { get; private set; }
        public long FileSize { get { return BlobStream.Length; } }

        private CloudBlockBlob BlockBlob { get; set; }
        public int ChunkSize { get; private set; }
        public int ChunkCount { get; private set; }

        public event UploadStatusChangedEventHandler UploadStatusChanged;
        public event UploadCompletedEventHandler UploadCompleted;

        public TPVaultUpload(string uploadGuid, string blobName, string sas, string fileName, Stream blobStream, int? parentItemId)
        {
            ParentItemID = parentItemId ?? null;
            UploadGuidValue = uploadGuid;
            BlockBlob = new CloudBlockBlob(new Uri(sas));
            BlobStream = blobStream;
            ChunkSize = CalculateOptimumBlockSize(blobStream.Length);
            ChunkCount = CalculateChunkCount(blobStream.Length, ChunkSize);
            ChunkList = BuildChunkList(ChunkCount);
        }

        public TPVaultUpload(TPTempVaultUpload vaultUploadCandidate)
        {
            try
            {
                BaseFile = vaultUploadCandidate;
                int parentID;
                if (string.IsNullOrEmpty(vaultUploadCandidate.ParentItemID))
                {
                    ParentItemID = null;

                }
                else if (int.TryParse(vaultUploadCandidate.ParentItemID, out parentID))
                {
                    ParentItemID = parentID;
                }
                else
                {
                    ParentItemID = null;
                }

                BlockBlob = new CloudBlockBlob(new Uri(vaultUploadCandidate.BlockBlobSasUri));
                
                var streamReader = new System.IO.StreamReader(TPLocalVaultFileHelper.GetOutputPath(vaultUploadCandidate.Guid)); //file path
                BlobStream = streamReader.BaseStream;
                ChunkSize = CalculateOptimumBlockSize(BlobStream.Length);
                ChunkCount = CalculateChunkCount(BlobStream.Length, ChunkSize);
                ChunkList = BuildChunkList(ChunkCount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }


        }

        /// <summary>
        /// With bResume, blocks the server already lists as uncommitted are dropped from ChunkList,
        /// so only the missing chunks are sent.
        /// </summary>
        public async Task StartUploadAsync(bool bResume = false)
        {
            try
            {
                ShouldStop = false;
                if (bResume)
                {
                    var azuredList = await GetAzureBlockListAsync();
                    foreach (var item in azuredList)
                    {
                        ChunkList.RemoveAll(p => p.BlockID == item.Name);
                    }
                }

                // Stop is checked between chunks only, so a pause waits for the current PutBlock
                // to finish.
                foreach (var chunkHeader in ChunkList)
                {
                    if (ShouldStop)
                    {
                        break;
                    }

                    var stream = GetStreamChunk(BlobStream, chunkHeader.ChunkNumber, ChunkSize);
                    await BlockBlob.PutBlockAsync(chunkHeader.BlockID, stream, null);

                    // Progress comes from the chunk index, not from a count of bytes sent; after a
                    // resume it can start part way.
                    var percentComplete = CalculatePercentComplete(chunkHeader.ChunkNumber, ChunkSize, BlobStream.Length);
                    Console.WriteLine($"Upload {percentComplete}% ");
                    OnUploadStatusChanged(new UploadStatusEventArgs
                    {
                        PercentComplete = percentComplete,
                        UploadGuid = BaseFile?.Guid ?? UploadGuidValue
                    });
                }

                if (!ShouldStop)
                {
                    // The commit always lists every chunk ID, including ones uploaded in an
                    // earlier session.
                    await CommitBlobAsync();
                    OnUploadCompleted(this);
                }
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "ShowSystemAlert", "Error uploading file, please try again.");
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void Stop()
        {
            ShouldStop = true;
        }

        protected virtual void OnUploadStatusChanged(UploadStatusEventArgs e)
        {
            var handler = UploadStatusChanged;

            // The upload Guid serves as the message name, so subscribers listen per file.
            MessagingCenter.Send(Xamarin.Forms.Application.Current, e.UploadGuid, e.PercentComplete);
            handler?.Invoke(this, e);
        }

        protected virtual void OnUploadCompleted(TPVaultUpload e)
        {
            UploadCompleted?.Invoke(this);
        }

        public static async Task<IRestResponse> FileControllerPost(PrideTor.FileParam fileParam)
        {
            var client = new RestClient("http://devserver.example/MobileSite/");
            var request = new RestRequest("api/vault/file", Method.POST)
            {
                RequestFormat = DataFormat.Json,
            };
            request.AddJsonBody(fileParam);
            request.Timeout = 15000;

            return await client.ExecuteTaskAsync(request);
        }

        public async Task<List<ListBlockItem>> GetAzureBlockListAsync()
        {
            try
            {
                // Only uncommitted blocks are listed, because the blob is not committed until
                // every chunk is in.
                return (await BlockBlob.DownloadBlockListAsync(BlockListingFilter.Uncommitted, null, null, null)).ToList();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new List<ListBlockItem>();
            }
        }

        #region Utilities

        private List<ChunkHeader> BuildChunkList(int nChunkCount)
        {
            List<ChunkHeader> chunkHeaders = new List<ChunkHeader>();
            for (int nIndex = 0; nIndex < nChunkCount; nIndex++)
            {
                var chunkHeader = new ChunkHeader()
                {
                    ChunkNumber = nIndex,
                    BlockID = GetAzureBlockID(nIndex)
                };
                chunkHeaders.Add(chunkHeader);
            }
            return chunkHeaders;
        }

        private List<string> BuildBlockIDList(int nChunkCount)
        {
            List<string> blockIds = new List<string>();
            for (int nIndex = 0; nIndex < nChunkCount; nIndex++)
            {
                blockIds.Add(GetAzureBlockID(nIndex));
            }
            return blockIds;
        }

        private async Task CommitBlobAsync()
        {
            List<string> blockIDList = BuildBlockIDList(ChunkCount);
            await BlockBlob.PutBlockListAsync(blockIDList);

        }

        private int CalculateChunkCount(long fileSize, long chunkSizeBytes)
        {
            double chunkCount = Math.Ceiling((double)fileSize / (double)chunkSizeBytes);
            return (int)chunkCount;
        }

        /// <summary>
        /// Bigger files get bigger blocks, which keeps the block count low; for example, 10 MB uses
        /// 1 MB blocks and so 10 chunks.
        /// </summary>
        private int CalculateOptimumBlockSize(long fileSize)
        {
            if (fileSize < 256 * 1024)
            {
                return 32768;
            }

            if (fileSize < 512 * 1024)
            {
                return 65536;
            }

            if (fileSize < 1024 * 1024)
            {
                return 131072;
            }

            if (fileSize < 4 * 1024 * 1024)
            {
                return 256 * 1024;
            }

            if (fileSize < 32 * 1024 * 1024)
            {
                return 1 * 1024 * 1024;
            }

            return 5 * 1024 * 1024;
        }

        /// <summary>
        /// Block IDs must all be the same length, so the number is zero-padded to six digits before
        /// Base64 encoding; chunk 7 becomes "000007".
        /// </summary>
        public string GetAzureBlockID(int nChunkNumber)
        {
            return Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(nChunkNumber.ToString("D6")));
        }

        private Stream GetStreamChunk(Stream src, int nChunkNumber, int nChunkSize)
        {
            long nStartIndex = (long)nChunkNumber * (long)nChunkSize;
            // The last chunk is cut short to the bytes left; 100000 bytes in 32768-byte chunks
            // leaves 1696 bytes for chunk 3.
            var buffer = new byte[Math.Min(src.Length - nStartIndex, nChunkSize)];
            src.Position = nStartIndex;
            src.Read(buffer, 0, buffer.Length);
            return new MemoryStream(buffer, writable: false);
        }

        private int CalculatePercentComplete(int nChunkNumber, long nChunkSize, long fileSize)
        {
            // Example: chunk 1 of 32768-byte chunks in a 100000-byte file gives 65536/100000,
            // which rounds to 66%. The last chunk can pass 100 and is capped.
            double percent = Math.Round((((((double)nChunkNumber) + 1d) * nChunkSize) / fileSize) * 100d, MidpointRounding.AwayFromZero);
            if (percent > 100d)
            {
                percent = 100d;
            }
            return (int)percent;
        }

        #endregion
    }

    public class UploadStatusEventArgs : EventArgs
    {
        public string UploadGuid { get; set; }
        public int PercentComplete { get; set; }
    }

    public class ChunkHeader
    {
        public int ChunkNumber { get; set; }
        public string BlockID { get; set; }
    }
}
