/*
 * Identifies a funding source by internal and external id, with an optional status.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using ALRITRA.Core.Models.MoneyTransfer;

    public class HardDeleteFundingSourceRequest
    {
        public int Id { get; set; }

        public string ExternalId { get; set; } = default!;

        public MoneyTransferFundingSourceStatus? Status { get; set; }

        /// <summary>
        /// True only when ExternalId is non-empty and Status has a value; Id is not checked.
        /// </summary>
        public bool IsComplete()
        {
            if (!string.IsNullOrEmpty(this.ExternalId))
            {
                return this.Status.HasValue;
            }

            return false;
        }
    }
}
