namespace ALRITRA.Core.DTOs.Vault.Requests
{
    /// <summary>
    /// Registers an uploaded blob as a vault file. ParentItemID is null when the file has no parent
    /// folder.
    /// </summary>
    public class FileParam
    {
        public int? ParentItemID { get; set; }
        public string BlobName { get; set; }
        public string Name { get; set; }
        public long FileSize { get; set; }
    }
}
