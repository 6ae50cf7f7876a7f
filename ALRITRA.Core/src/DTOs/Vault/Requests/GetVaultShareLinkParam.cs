/*
 * Names a vault item and an expiry given as a nullable tick count.
 */
using ALRITRA.Core.Models.Vault;

namespace ALRITRA.Core.DTOs.Vault.Requests
{
    public class GetVaultShareLinkParam
    {
        public int ItemID { get; set; }
        public long? ExpiresWhenTicks { get; set; }
    }
}
