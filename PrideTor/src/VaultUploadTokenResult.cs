/*
 * Upload target for the vault: a blob name and a token URI.
 */
namespace PrideTor
{
    public class VaultUploadTokenResult
    {
        public string BlobName { get; set; }
        public string TokenUri { get; set; }        
    }
}
