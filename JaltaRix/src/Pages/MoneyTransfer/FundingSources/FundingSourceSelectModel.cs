/*
 * Pairs a funding source with a flag marking whether it is selected.
 */
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.MoneyTransfer.FundingSources
{
    public class FundingSourceSelectModel
    {
        public bool IsSelected { get; set; }
        public GetMoneyTransferFundingSourceResponse FundingSource { get; set; }
    }
}
