/*
 * Updates a money transfer request's status and notes, with StringLength limiting Notes to 400
 * characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferRequestRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public MoneyTransferRequestStatus Status { get; set; }

        [StringLength(400)]
        public string Notes { get; set; }

        /// <summary>
        /// Get-only, so it holds the UTC time at which the object was created.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
