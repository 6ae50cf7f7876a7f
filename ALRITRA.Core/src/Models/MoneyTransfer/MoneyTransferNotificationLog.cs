/*
 * Describes one row of the money transfer notification log table: the user who started it, the
 * event type, an optional item and case, and when it was sent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SqlKata;
using ALRITRA.Core.Models.Notify;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferNotificationLog
    {
        public const string TableName = "TPMoneyTransferNotificationLog";

        /// <summary>
        /// SqlKata's Ignore attribute keeps Id out of the insert and update queries it builds from
        /// this object.
        /// </summary>
        [Ignore] public int Id { get; set; }
        [Required] public int IntiatedByUserId { get; set; }
        [Required] public NotifyEventType Type { get; set; }
        public int? ItemId { get; set; }
        public int? CaseID { get; set; }
        public DateTimeOffset? SentWhen { get; set; }
        /// <summary>
        /// Set to the UTC time at which the object is constructed.
        /// </summary>
        public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
