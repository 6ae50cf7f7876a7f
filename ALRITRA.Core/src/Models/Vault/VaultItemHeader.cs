/*
 * Slim view of a vault item: its ID, parent link, folder and trash flags, and blob name.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class VaultItemHeader
    {
        public int ItemID { get; set; }
        public int? ParentItemID { get; set; }
        public bool IsFolder { get; set; }
        public string BlobName { get; set; }
        public bool IsTrashed { get; set; }
    }
}
