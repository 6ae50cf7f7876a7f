/*
 * Pairs a quota's display name with the bytes used against it.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class UserVaultStorageInfo
    {
        public string QuotaDisplayName { get; set; }
        public long QuotaBytesUsed { get; set; }

    }
}
