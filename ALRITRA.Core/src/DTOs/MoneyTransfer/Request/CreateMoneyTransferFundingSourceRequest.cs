/*
 * Field set for a new funding source row; only the customer id and Status carry Required, and
 * Status starts as Unverified unless the caller sets it.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferFundingSourceRequest
    {
        [Required]
        public int MoneyTransferCustomerId { get; set; }

        public string? ExternalId { get; set; }

        public string? Name { get; set; } = default!;

        /// <summary>
        /// BankName is declared non-nullable yet starts null through default!, so callers must
        /// assign it.
        /// </summary>
        public string BankName { get; set; } = default!;

        public bool Removed { get; set; }

        public bool RemovedFromThirdPartySystem { get; set; }

        public bool DefaultDestination { get; set; }

        /// <summary>
        /// These nullable enums let a row be stored without a bank account type, micro-deposit
        /// state or AV status.
        /// </summary>
        public MoneyTransferBankAccountType? Type { get; set; }

        public MoneyTransferMicroDepositStatus? MicroDepositStatus { get; set; }

        public string? AVAccessToken { get; set; } = default!;

        public string? AVItemId { get; set; } = default!;

        public MoneyTransferAVStatus? AVStatus { get; set; }

        public string? AVAccountId { get; set; } = default!;

        public string? AccountHolderName { get; set; } = default!;

        public string? FingerPrint { get; set; } = default!;

        public int? UpgradeFundingSourceId { get; set; }

        [Required]
        public MoneyTransferFundingSourceStatus Status { get; set; } = MoneyTransferFundingSourceStatus.Unverified;

        /// <summary>
        /// Get-only and set to UTC now at construction.
        /// </summary>
        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
