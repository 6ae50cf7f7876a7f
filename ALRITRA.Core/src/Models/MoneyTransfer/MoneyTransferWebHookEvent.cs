/*
 * Holds one webhook notification by its external event id, the external resource it refers to, an
 * optional external customer and a topic. Its processing status starts at NotProcessed.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferWebHookEvent
    {
        public int Id { get; set; }
        [Required] public string ExternalId { get; set; }
        [Required] public string ExternalResourceId { get; set; }
        public string ExternalCustomerId { get; set; }
        [Required] public string Topic { get; set; }
        [Required] 
        public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        /// <summary>
        /// Nullable, unlike the local CreatedWhen, which always defaults to UTC now.
        /// </summary>
        public DateTimeOffset? ExternalCreatedWhen { get; set; }
        public DateTimeOffset? LastUpdatedWhen { get; set; }
    }
}
