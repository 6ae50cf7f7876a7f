using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaltaRix.Data;
using Newtonsoft.Json;

namespace JaltaRix.Models.Vault.Helpers
{
    /// <summary>
    /// The queue of vault uploads waiting on the device, kept as JSON in
    /// AppSettings.TempLocalFileDictionary so it outlives a restart.
    /// </summary>
    public static class TPTempVaultUploadHelper
    {
        public static void AddTempLocalFile(TPTempVaultUpload tempLocalFile)
        {
            var files = Load();
            files.Add(tempLocalFile);
            Save(files);
        }

        public static void RemoveTempLocalFileByGuid(string guid)
        {
            var files = Load();
            files.RemoveAll(x => x.Guid == guid);
            Save(files);
        }

        /// <summary>
        /// Stores the blob name and upload address the API gave for the upload with this Guid.
        /// </summary>
        public static void UpdateTempLocalFileWithAPIResponse(string guid, string blockBlobName, string blockBlobSasUri)
        {
            var files = Load();
            foreach (var file in files.Where(x => x.Guid == guid))
            {
                file.BlockBlobName = blockBlobName;
                file.BlockBlobSasUri = blockBlobSasUri;
            }
            Save(files);
        }

        /// <summary>
        /// The stored queue without the uploads whose local copy is gone; those are dropped from
        /// the store too.
        /// </summary>
        public static List<TPTempVaultUpload> GetValidatedExistingFileDictionary()
        {
            var files = Load();
            var existing = files.Where(x => File.Exists(TPLocalVaultFileHelper.GetOutputPath(x.Guid))).ToList();
            if (existing.Count != files.Count)
                Save(existing);
            return existing;
        }

        private static List<TPTempVaultUpload> Load()
        {
            var json = AppSettings.TempLocalFileDictionary;
            if (string.IsNullOrEmpty(json))
                return new List<TPTempVaultUpload>();
            return JsonConvert.DeserializeObject<List<TPTempVaultUpload>>(json) ?? new List<TPTempVaultUpload>();
        }

        private static void Save(List<TPTempVaultUpload> files)
        {
            AppSettings.TempLocalFileDictionary = JsonConvert.SerializeObject(files);
        }
    }
}
