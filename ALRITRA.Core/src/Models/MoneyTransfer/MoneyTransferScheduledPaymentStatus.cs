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

        /// <summary>
        /// The app's pages use these names too. Active is the name of Enabled; CanceledByUser and
        /// StoppedByCreator (the newer list's name) are names of Canceled; the others are statuses
        /// of their own, each with its own value because the pages test them side by side, below 1
        /// so that they stay out of the ranges above.
        /// </summary>
        Active = Enabled,
        CanceledByUser = Canceled,
        Scheduled = -1,
        PaidInFull = -2,
        EndDateReached = -3,
        IntervalCancelled = -4,
        Failed = -5,
        Stopped = -6,
        StoppedByCreator = Canceled,
        StoppedByRecipient = -8,
        StoppedForNoFundingSource = -9,
        StoppedInitiationFailure = -10,
        StoppedStoredInstrumentClosed = -11,
        CanceledByCoparent = -12,
        CanceledBySystem = -13,
        CanceledExpired = -14,
        CanceledAccountClosed = -15,
        CanceledFundingSourceRemoved = -16,
        CanceledPaymentFailed = -17,
        CanceledFailedPaymentTransfer = -18,
        CanceledByAchReturn = -19,
        CoparentBilledScheduleCanceled = -20,
        SenderBilledScheduleCanceled = -21,
        SourceInactive = -22,
        DestinationInactive = -23,
        FailedRecipientAccount = -24,
        FailedRecipientBank = -25,
        FailedSenderBank = -26,
        FailedSenderDebitCardBin = -27,
    }
}
