/*
 * Holds a public token plus two optional funding source ids, either of which may be null.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class CreateMoneyTransferFundingSourceUsingPlaidRequest
    {
        public string PublicToken { get; set; } = default!;

        public int? fundingSourceId { get; set; }

        public int? upgradeFundingSourceId { get; set; }
    }
}
