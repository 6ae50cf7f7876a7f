/*
 * Plaid bank transfer direction: Inbound is 0, Outbound is 1.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferPlaidBankTransferDirection
    {
        Inbound,
        Outbound
    }
}
