/*
 * Records one sent email: message GUID, optional user, recipient, subject, send time, provider,
 * and a current and final status.
 */
using System;

namespace ALRITRA.Core.Models.Mail
{
    public class EmailLog
    {
        public Guid MessageID { get; set; }

        /// <summary>
        /// Nullable so mail sent without a known user can still be logged.
        /// </summary>
        public int? UserID { get; set; }

        public string Recipient { get; set; }

        public string Subject { get; set; }

        public DateTime SentWhen { get; set; }

        public string Provider { get; set; }

        public string Status { get; set; }

        public string FinalStatus { get; set; }

    }
}
