using ALRITRA.Core.Models.Vault;

namespace ALRITRA.Core.Models.Vault
{
    /// <summary>
    /// Data for previewing one vault item.
    /// </summary>
    public class VaultItemPreviewInfo
    {
        /// <summary>
        /// The item being previewed
        /// </summary>
        public int ItemID { get; set; }

        /// <summary>
        /// The URL of it
        /// </summary>
        public string PreviewUrl { get; set; }

        /// <summary>
        /// The filename of it
        /// </summary>
        public string BlobName { get; set; }

        /// <summary>
        /// The parent item of it
        /// </summary>
        public string ParentItemName { get; set; }
    }
}
