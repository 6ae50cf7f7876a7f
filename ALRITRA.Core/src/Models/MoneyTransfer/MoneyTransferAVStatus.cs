/*
 * Two verification states: PendingManualVerification is 0, AutomaticallyVerified is 1.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferAVStatus
    {
        PendingManualVerification,
        AutomaticallyVerified
    }
}
