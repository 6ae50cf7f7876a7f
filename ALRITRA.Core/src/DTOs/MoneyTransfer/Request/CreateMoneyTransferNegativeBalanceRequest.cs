/*
 * Records a negative amount for a customer; Type and CausedByTransferId are nullable, so a balance
 * can be stored without naming its cause.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferNegativeBalanceRequest
    {
        [Required]
        public int MoneyTransferCustomerId { get; set; }

        [Required]
        public decimal AmountNegative { get; set; }

        public MoneyTransferNegativeBalanceType? Type { get; set; }

        public int? CausedByTransferId { get; set; }
    }
}
