namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Values 1 to 3 are user or active states, 4 and above are system cancellations; 8 is unused.
    /// </summary>
    public enum MoneyTransferScheduledPaymentStatus
    {
        // Active
        Enabled = 1,

        // User disabled
        Disabled = 2,

        // User Canceled
        Canceled = 3,

        // System Canceled
        SystemCanceledUnverifiedCustomer = 4,
        /// <summary>
        /// Names that start with SystemCanceled are set by the system, not by a user.
        /// </summary>
        SystemCanceledUnverifiedFundingSource = 5,
        SystemCanceledCoParentUnverified = 6,
        SystemCanceledCoParentFundingSourceUnverified = 7,

        SystemCanceledFailedPayment = 9,
        SystemCanceledInsufficientFunds = 10,
    }
}
