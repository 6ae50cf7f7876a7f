/*
 * A user's quota ID and bytes used, plus the display name and byte cap set up from that quota.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class VaultQuotaInfo
    {
        public int UserID { get; set; }

        public int QuotaID { get; set; }

        public long QuotaBytesUsed { get; set; }

        // ** Setup from qoutaID
        public string QuotaDisplayName { get; set; }

        public long QuotaMaxBytes { get; set; }
    }
}
