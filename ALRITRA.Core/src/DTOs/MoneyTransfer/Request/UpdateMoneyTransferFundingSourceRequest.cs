/*
 * Carries the full set of values for updating one stored funding source, with validation
 * attributes marking which values are required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferFundingSourceRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public string ExternalId { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string BankName { get; set; }

        /// <summary>
        /// Required on a bool or enum member always sees a non-null value, even when nothing was
        /// sent, so false or the enum's default passes the check.
        /// </summary>
        [Required]
        public bool Removed { get; set; }

        [Required]
        public bool DefaultDestination { get; set; }

        [Required]
        public bool RemovedFromThirdPartySystem { get; set; }

        [Required]
        public MoneyTransferBankAccountType Type { get; set; }

        [Required]
        public MoneyTransferFundingSourceStatus Status { get; set; }

        /// <summary>
        /// Nullable, so the micro deposit status can be left out entirely.
        /// </summary>
        public MoneyTransferMicroDepositStatus? MicroDepositStatus { get; set; }

        public string AccountHolderName { get; set; }

        public string FingerPrint { get; set; }

        /// <summary>
        /// Has no setter, so it keeps the UTC time at which the object was created.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
