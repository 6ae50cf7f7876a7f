namespace ALRITRA.Core.Models.Vault
{
    /// <summary>
    /// Audit entry for a vault action.
    /// </summary>
    public class VaultLog
    {
        public VaultLog()
        {
        }

        /// <summary>
        /// accountId is accepted but not stored on any property.
        /// </summary>
        public VaultLog(int userId, string userIp, int? accountId, VaultLogActionID actionId, int? targetAID = null, int? targetBID = null)
        {
            UserID = userId;
            UserIP = userIp;
            ActionID = actionId;
            TargetAID = targetAID;
            TargetBID = targetBID;
        }

        public int UserID { get; set; }
        public string UserIP { get; set; }

        /// <summary>
        /// The log action being taken
        /// </summary>
        public VaultLogActionID ActionID { get; set; }

        /// <summary>
        /// ItemID of the string list item (Tags) or Vault item if relevant
        /// </summary>
        public int? TargetAID { get; set; }

        /// <summary>
        /// ItemID of the UserArchivedItem if relevant
        /// </summary>
        public int? TargetBID { get; set; }
    }
}
