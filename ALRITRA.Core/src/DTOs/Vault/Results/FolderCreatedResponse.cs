/*
 * Returns the created folder's item ID and blob name.
 */
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Vault;

namespace ALRITRA.Core.DTOs.Vault.Results
{
    public class FolderCreatedResponse
    {
        public int ItemID { get; set; }
        public string BlobName { get; set; }
    }
}
