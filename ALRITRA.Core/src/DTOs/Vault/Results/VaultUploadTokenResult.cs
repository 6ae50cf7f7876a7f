/*
 * Pairs a blob name with a token URI string.
 */
namespace ALRITRA.Core.DTOs.Vault.Results
{
    public class VaultUploadTokenResult
    {
        public string BlobName { get; set; }
        public string TokenUri { get; set; }
    }
}
