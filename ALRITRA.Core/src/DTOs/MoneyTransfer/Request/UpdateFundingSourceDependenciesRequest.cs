/*
 * Pairs a dependencies action with an optional new funding source id, which may be null.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using ALRITRA.Core.Models.MoneyTransfer;

    public class UpdateFundingSourceDependenciesRequest
    {
        public int? NewFundingSourceId { get; set; }

        public MoneyTransferFundingSourceDependenciesAction Action { get; set; }
    }
}
