/*
 * Four funding source states: Unverified 0, Verified 1, Invalid 2, Mfa 3.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferFundingSourceStatus
    {
        Unverified,
        Verified,
        Invalid,
        Mfa
    }
}
