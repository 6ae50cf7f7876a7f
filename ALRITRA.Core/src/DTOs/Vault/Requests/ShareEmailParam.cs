/*
 * Carries the recipient email, a note, the vault item ID and a nullable expiry tick count for
 * sharing.
 */
namespace ALRITRA.Core.DTOs.Vault.Requests
{
    public class ShareEmailParam
    {
        public string Email { get; set; }
        public string Note { get; set; }
        public int VaultItemID { get; set; }
        public long? ExpiresWhenTicks { get; set; }
    }
}
