/*
 * Stores app-store purchase receipts and logs receipt restore attempts. SaveReceiptAsync uploads
 * the receipt JSON as a new blob in the receipts container and registers that blob with the API
 * only after storage reports success. LogReceiptRestore sends the restore outcome together with a
 * user-agent string built from device details. Both methods report exceptions to Raygun and
 * swallow them, so callers never see a failure.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs.Purchases.Requests;
using ALRITRA.Core.Models.Logging;
using ALRITRA.Core.Models.Purchases;
using ALRITRA.Core.Models.Storage;
using Xamarin.Essentials;

namespace JaltaRix.Services
{
    public class StoreReceiptService : IStoreReceiptService
    {
        private readonly StorageManager _storageManager;
        private readonly StoreReceiptApiService _storeReceiptApiService;

        public StoreReceiptService(StorageManager storageManager, StoreReceiptApiService storeReceiptApiService)
        {
            _storageManager = storageManager;
            _storeReceiptApiService = storeReceiptApiService;
        }

        public async Task SaveReceiptAsync(string json, StoreType storeType, string key, string transactionIdentifier)
        {
            try
            {
                // A fresh GUID makes every save a distinct blob, so saving the same receipt twice
                // yields two blobs and two API records.
                var blobName = string.Format("{0}.json", Guid.NewGuid());

                bool stored;

                // The await using block disposes the stream once the upload finishes.
                await using (var stream = GenerateStreamFromString(json))
                {
                    stored = await _storageManager.UploadFromStreamAsync(stream, ContainerNames.AppStoreReceipts, blobName, "application/json");
                }

                // When the upload fails, no record is created that would point at a blob that does
                // not exist. The result of the create call is not checked.
                if (stored)
                {
                    var param = new StoreReceiptRequest
                    {
                        BlobName = blobName,
                        Key = key,
                        Source = PurchaseSource.MobileApp,
                        StoreType = storeType,
                        UploadedWhen = DateTimeOffset.UtcNow,
                        TransactionIdentifier = transactionIdentifier
                    };

                    await _storeReceiptApiService.CreateStoreReceiptAsync(param);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task LogReceiptRestore(string userId, StoreType storeType, string customerInfoJson, bool? successful, ReceiptRestoreType restoreType)
        {
            try
            {
                // Joins seven device properties with single spaces in a fixed order.
                var userAgent = string.Format("{0} {1} {2} {3} {4} {5} {6}", DeviceInfo.Model, DeviceInfo.Manufacturer, DeviceInfo.Name, DeviceInfo.VersionString, DeviceInfo.Platform, DeviceInfo.Idiom, DeviceInfo.DeviceType);

                var param = new LogReceiptRestoreRequest
                {
                    UserId = userId,
                    UserAgent = userAgent,
                    StoreType = storeType,
                    LoggedWhen = DateTimeOffset.UtcNow,
                    CustomerInfoJson = customerInfoJson,
                    Successful = successful,
                    RestoreType = restoreType
                };

                await _storeReceiptApiService.LogReceiptRestoreAsync(param);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// The writer is flushed but not disposed, because disposing a StreamWriter also closes the
        /// stream it wraps. Position is reset to 0 so the reader starts at the first byte;
        /// otherwise it would read nothing. The text is written with StreamWriter's default UTF-8
        /// encoding.
        /// </summary>
        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);

            writer.Write(s);
            writer.Flush();

            stream.Position = 0;

            return stream;
        }
    }
}
