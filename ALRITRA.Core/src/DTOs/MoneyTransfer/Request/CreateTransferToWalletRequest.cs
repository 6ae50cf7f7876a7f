/*
 * Input for a transfer to wallet tied to NegativeBalanceId; the nullable Key fails Required when
 * null, while the int ids pass even at 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateTransferToWalletRequest
    {
        [Required]
        public int NegativeBalanceId { get; set; }

        [Required]
        public Guid? Key { get; set; }

        [Required]
        public decimal Amount { get; set; }

        [Required]
        public int SourceFundingSourceId { get; set; }

        [Required]
        public string ExternalSourceFundingSourceId { get; set; } = default!;

        /// <summary>
        /// A new GUID string for each instance unless the caller sets one.
        /// </summary>
        public string CorrelationId { get; set; } = Guid.NewGuid().ToString();

        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
