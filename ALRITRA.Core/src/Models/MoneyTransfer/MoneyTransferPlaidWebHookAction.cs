/*
 * Actions a Plaid webhook can call for; syncing bank transfers, value 0, is the only one.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferPlaidWebHookAction
    {
        SyncBankTranfers    = 0
    }
}
