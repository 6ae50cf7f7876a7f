/*
 * Preview details for a vault item: its ID, preview URL, blob name and the name of its parent
 * item.
 */
namespace PrideTor
{
    public class TPVaultItemPreviewInfo
    {
        public int ItemID { get; set; }
        public string PreviewUrl { get; set; }
        public string BlobName { get; set; }
        public string ParentItemName { get; set; }
    }
}
