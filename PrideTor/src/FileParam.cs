/*
 * Metadata for a vault file: optional parent item ID, blob name, display name, description, size
 * and MIME type.
 */
namespace PrideTor
{
    public class FileParam
    {        
        public int? ParentItemID { get; set; }
        public string BlobName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long FileSize { get; set; }
        public string MimeType { get; set; }
    }
}
