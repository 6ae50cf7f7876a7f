/*
 * Plaid bank transfer kind: Debit is 0, Credit is 1.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferPlaidBankTransferType
    {
        Debit,
        Credit
    }
}
