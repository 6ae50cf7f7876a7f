/*
 * Returned after a folder is created: its new item ID and its blob name.
 */
namespace PrideTor
{
    public class FolderCreatedResponse
    {
        public int ItemID { get; set; }
        public string BlobName { get; set; }
    }
}
