using System;

namespace ALRITRA.Core.Models.Vault
{
    /// <summary>
    /// A share link for one vault item, looked up by ShareGuid.
    /// </summary>
    public class VaultSharedItem
    {
        public int ItemID { get; set; }

        /// <summary>
        /// Which vault item this belongs to
        /// </summary>
        public int VaultItemID { get; set; }

        /// <summary>
        /// The UserID of the user who's sharing the item
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// What type of sharing, at the moment it's only anyone with the link can view
        /// </summary>
        public int SharedTypeID { get; set; }

        /// <summary>
        /// The SE Guid used to access this, and map to this shared item
        /// </summary>
        public string ShareGuid { get; set; }

        /// <summary>
        /// When this item was created
        /// </summary>
        public DateTime CreatedWhen { get; set; }

        /// <summary>
        /// Whether this share link expires, if it's never then it's null
        /// </summary>
        public DateTime? ExpiresWhen { get; set; }

        /// <summary>
        /// Access name of the vault item
        /// </summary>
        public string Name { get; set; }
    }
}
