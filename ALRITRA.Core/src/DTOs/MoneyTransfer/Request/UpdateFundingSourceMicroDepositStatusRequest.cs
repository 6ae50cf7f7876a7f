/*
 * Sets the micro-deposit status of funding source Id; a null status is allowed, and
 * LastUpdatedWhen defaults to UTC now.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class UpdateFundingSourceMicroDepositStatusRequest
    {
        public int Id { get; set; }

        public MoneyTransferMicroDepositStatus? MicroDepositStatus { get; set; }

        public DateTimeOffset LastUpdatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
