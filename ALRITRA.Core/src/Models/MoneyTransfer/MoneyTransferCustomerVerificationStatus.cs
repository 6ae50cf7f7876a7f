/*
 * Seven customer verification states, numbered 0 (Unverified) to 6 (Failed) in declared order.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferCustomerVerificationStatus
    {
        Unverified,
        Verified,
        Pending,
        PendingOutcome,
        PendingIdentityReview,
        RiskTerminated,
        Failed
    }
}
