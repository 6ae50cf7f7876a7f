/*
 * Bundles a funding source id pair with an UpdateFundingSourceDependenciesRequest; both start null
 * through default!.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class RemoveFundingSourceAndUpdateDependenciesRequest
    {
        public MoneyTransferIdRequest FundingSourceId { get; set; } = default!;

        public UpdateFundingSourceDependenciesRequest DependenciesRequest { get; set; } = default!;
    }
}
