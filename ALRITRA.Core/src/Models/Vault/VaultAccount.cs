namespace ALRITRA.Core.Models.Vault
{
    /// <summary>
    /// The vault of one user, with its quota level and usage counters in bytes.
    /// </summary>
    public class VaultAccount
    {
        public int ItemID { get; set; }

        /// <summary>
        /// The user this vault belongs to
        /// </summary>
        public int UserID { get; set; }
        
        /// <summary>
        /// The current quota of the account, e.g. 200GB, 5TB, 25TB
        /// </summary>
        public int QuotaID { get; set; }

        /// <summary>
        /// Matches TPUser.UploadBytesUsed
        /// </summary>
        public long QuotaBytesUsed { get; set; }

        /// <summary>
        /// Track bytes used that is sent to trash, and only count the trash when calculating the QuotaBytesUsed
        /// </summary>
        public long QuotaBytesUsedByTrash { get; set; }
    }
}
