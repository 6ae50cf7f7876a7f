/*
 * Sets a new MoneyTransferStatus on one money transfer by Id, stamped with the UTC time at which
 * the object was created.
 */
using System;
using System.ComponentModel.DataAnnotations;

using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferStatusRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public MoneyTransferStatus Status { get; set; }

        public DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
