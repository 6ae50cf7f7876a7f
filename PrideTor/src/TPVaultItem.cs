/*
 * Models one vault entry, either a file or a folder, as read from a database row, and builds
 * thumbnail names and URLs. FromDataReader is the path from a query result to an item, while the
 * other static helpers work only on strings and numbers. Identity, size and storage fields have
 * private setters, so within this class only FromDataReader sets them.
 */
using System;
using System.Data;
using PrideTor;
using ALRITRA.Core.Models.Storage;

namespace PrideTor
{
    public class TPVaultItem
    {
        public int ItemID { get; private set; }

        public int UserID { get; private set; }

        public int? ParentItemID { get; set; }

        public string BlobName { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public long FileSize { get; private set; }

        public bool IsFolder { get; private set; }

        public DateTime CreatedDate { get; private set; }

        public bool IsStarred { get; set; }

        public bool IsTrashed { get; set; }

        public DateTime? TrashedDate { get; private set; }

        public string MimeType { get; private set; }

        public bool HasThumbnail { get; private set; }

        public bool IsDeleted { get; set; }

        #region Helper Functions
        /// <summary>
        /// NULL in ParentItemID or TrashedDate becomes null through "as". NULL text columns become
        /// empty strings through DBNull.ToString. NULL in any directly cast column, such as
        /// FileSize or IsFolder, throws.
        /// </summary>
        public static TPVaultItem FromDataReader(IDataReader dr)
        {
            return new TPVaultItem
            {
                ItemID = (int)dr["ItemID"],
                UserID = (int)dr["UserID"],
                ParentItemID = dr["ParentItemID"] as int?,
                BlobName = dr["BlobName"].ToString(),
                Name = dr["Name"].ToString(),
                Description = dr["Description"].ToString(),
                FileSize = (long)dr["FileSize"],
                IsFolder = (bool)dr["IsFolder"],
                IsTrashed = (bool)dr["IsTrashed"],
                IsStarred = (bool)dr["IsStarred"],
                TrashedDate = dr["TrashedDate"] as DateTime?,
                CreatedDate = (DateTime)dr["CreatedDate"],
                MimeType = dr["MimeType"].ToString(),
                HasThumbnail = (bool)dr["HasThumbnail"],
                IsDeleted = (bool)dr["IsDeleted"],
                IsSubTrashed = (bool)dr["IsSubTrashed"]
            };
        }

        public bool IsSubTrashed { get; set; }

        #endregion

        #region Static Helpers        
        public static bool IsValidFolderName(string folderName)
        {
            // Checks length only: 255 characters pass, 256 fail, and null throws.
            return folderName.Length <= 255;
        }

        public static string BuildThumbnailName(string blobName, int width, int height)
        {
            // Blob "abc" at width 200 and height 100 gives "abc-200-100.webp".
            return $"{blobName}-{width}-{height}.webp";
        }

        public static string BuildThumbnailStorageUrl(string blobEndpint, string blobName, int width, int height)
        {
            var thumbName = BuildThumbnailName(blobName, width, height);
            return $"https://{blobEndpint}/{ContainerNames.VaultThumbs}/{thumbName}";
        }
        #endregion
    }
}
