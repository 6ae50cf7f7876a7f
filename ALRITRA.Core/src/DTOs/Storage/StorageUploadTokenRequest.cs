/*
 * Names the container and blob for which an upload token is requested.
 */
namespace ALRITRA.Core.DTOs.Storage
{
    public class StorageUploadTokenRequest
    {
        public string ContainerName { get; set; }
        public string BlobName { get; set; }
    }
}
