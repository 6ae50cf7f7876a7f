/*
 * Records a deleted user account: its ID, email and name, when the deletion happened, what deleted
 * it, and the IP address.
 */
using System;

namespace ALRITRA.Core.Models.Logging
{
    public class DeletedUserLog
    {
        public int ItemID { get; set; }

        public int UserID { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public DateTime DeletedWhen { get; set; }

        public UserDeletedBy DeletedBy { get; set; }

        public string IPAddress { get; set; }
    }
}
