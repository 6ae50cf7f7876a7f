/*
 * Ten micro-deposit states, numbered 0 (Pending) to 9 (VerificationFailed), each value distinct.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferMicroDepositStatus
    {
        Pending,
        Processed,
        Failed,
        Error,
        ReadyToVerify,
        Unverified,
        Verify,
        NotApplicable,
        UnverifiedBank,
        VerificationFailed
    }
}
