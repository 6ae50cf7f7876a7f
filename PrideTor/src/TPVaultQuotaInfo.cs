/*
 * Quota row for one user, mapped by column name in TPVaultAccount.GetQuotaInfoForUserAsync: usage,
 * limit and display name.
 */
namespace PrideTor
{
    public class TPVaultQuotaInfo
    {
        public int UserID { get; set; }
        public int QuotaID { get; set; }
        public long QuotaBytesUsed { get; set; }

        public string QuotaDisplayName { get; set; }
        public long QuotaMaxBytes { get; set; }
    }
}
