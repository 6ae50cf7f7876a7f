/*
 * Plaid bank transfer event kinds, from Pending 0 through Reversed 4.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferPlaidBankTransferEventType
    {
        Pending,
        Cancelled,
        Failed,
        Posted,
        Reversed
    }
}
