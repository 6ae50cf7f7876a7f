/*
 * Returns the blob name and the token URI for uploading to it.
 */
namespace ALRITRA.Core.DTOs.Storage
{
    public class StorageUploadTokenResult
    {
        public string BlobName { get; set; }
        public string TokenUri { get; set; }
    }
}
