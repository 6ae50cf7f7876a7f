/*
 * Kind of resource a money-transfer webhook event refers to, numbered 1 to 8, with NotRelevant as
 * 5.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferWebHookEventResourceType
    {
        Customer = 1,
        FundingSource = 2,
        Transfer = 3,
        Document = 4,
        NotRelevant = 5,
        MicroDeposit = 6,
        NegativeBalance = 7,
        MasterAccount = 8
    }
}
