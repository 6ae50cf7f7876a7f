/*
 * Single funding source id with no validation attributes.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateFundingSourceAfterUpdateRequest
    {
        public int FundingSourceId { get; set; }
    }
}
