using System;

namespace ALRITRA.Core.Models.Mail
{
    /// <summary>
    /// Links a stored e-mail item to the message GUID.
    /// </summary>
    public class NullEmailLog
    {
        public int ItemID { get; set; }      // Item ID of Email
        public Guid MessageID { get; set; }   // Unique ID of Email Message
    }
}
