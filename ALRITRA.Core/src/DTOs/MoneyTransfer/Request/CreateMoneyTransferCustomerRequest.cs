/*
 * Input for creating a customer record tied to a user by UserId; CreatedWhen is get-only and
 * stamped with UTC now when the object is built, so callers can't supply it.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferCustomerRequest
    {
        [Required]
        public string CorrelationId { get; set; } = default!;

        [Required]
        public int UserId { get; set; }

        [Required]
        public MoneyTransferCustomerVerificationStatus VerificationStatus { get; set; }

        [Required]
        public bool IsLegacyUser { get; set; }

        [Required]
        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
