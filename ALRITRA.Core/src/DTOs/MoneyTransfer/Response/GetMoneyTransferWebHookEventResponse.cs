/*
 * Read shape of a stored webhook event, matching the create request's fields plus an Id; here
 * CreatedWhen is settable, so a stored value can be assigned.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class GetMoneyTransferWebHookEventResponse
    {
        public int Id { get; set; }

        [Required]
        public string ExternalId { get; set; } = default!;

        [Required]
        public string ExternalResourceId { get; set; } = default!;

        public string ExternalCustomerId { get; set; } = default!;

        [Required]
        public string Topic { get; set; } = default!;

        [Required]
        public MoneyTransferWebHookEventStatus Status { get; set; }

        /// <summary>
        /// Nullable, while CreatedWhen always holds a value.
        /// </summary>
        public DateTimeOffset? ExternalCreatedWhen { get; set; }

        [Required]
        public DateTimeOffset CreatedWhen { get; set; }
    }
}
