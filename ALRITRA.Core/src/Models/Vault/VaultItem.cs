using ALRITRA.Core.Models.Storage;
using System;

namespace ALRITRA.Core.Models.Vault
{
    /// <summary>
    /// A file or folder in a user's vault. Items form a tree through ParentItemID.
    /// </summary>
    public class VaultItem
    {
        /// <summary>
        /// The item's DB ID
        /// </summary>
        public int ItemID { get; set; }

        /// <summary>
        /// The user who owns this item
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// The parent item ItemID
        /// </summary>
        public int? ParentItemID { get; set; }

        /// <summary>
        /// The Guid filename of the file 
        /// Empty for folders
        /// </summary>
        public string BlobName { get; set; }

        /// <summary>
        /// The friendly name the user provided
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Optional description of the item
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// How many bytes this items consumes in the quota
        /// Folders are always 0
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// Flag to indiciate if it's a folder or not
        /// </summary>
        public bool IsFolder { get; set; }

        /// <summary>
        /// When the item was created, displayed to users
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Whether this item is a user-favourite or not
        /// </summary>
        public bool IsStarred { get; set; }

        /// <summary>
        /// If the item is in the trash or not (same as soft deleted really, but since this is consumer
        /// facing we stay away from the term deleted, and use trash)
        /// </summary>
        public bool IsTrashed { get; set; }
        
        /// <summary>
        /// When it was sent to trash
        /// </summary>
        public DateTime? TrashedDate { get; set; }

        /// <summary>
        /// The mimetype of the file, e.g. text/plain, image/jpg, or folder
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// If a file has a thumbnail on S3 we set this to true
        /// But doesn't get saved in the DB as it can change at any time, 
        /// but this is a helper field used to know whether to embed the thumbnail or not in the item child
        /// </summary>
        public bool HasThumbnail { get; set; }

        /// <summary>
        /// Whether the item has been deleted
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Basically if the parent item IsTrashed == true then this gets set to true
        /// because IsTrashed is true it will appear in this same resultset, but the FE and others
        /// can then know what to do with them.
        /// </summary>
        public bool IsSubTrashed { get; set; }



        /// <summary>
        /// Rejects null, empty or whitespace names and names over 255 characters. A 255-character
        /// name passes, and a 256-character name fails.
        /// </summary>
        public static bool IsValidFolderName(string folderName)
        {
            return !string.IsNullOrWhiteSpace(folderName) && folderName.Length <= 255;
        }

        /// <summary>
        /// For example, blob "abc" at 200 by 100 gives "abc-200-100.webp".
        /// </summary>
        public static string BuildThumbnailName(string blobName, int width, int height)
        {
            return String.Format("{0}-{1}-{2}.webp", blobName, width, height);
        }

        public static string BuildThumbnailStorageUrl(string blobEndpint, string blobName, int width, int height)
        {
            string thumbnailName = BuildThumbnailName(blobName, width, height);
            return "https://" + blobEndpint + "/" + ContainerNames.VaultThumbs + "/" + thumbnailName;  
        }



    }
}
