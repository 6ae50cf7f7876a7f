namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Values 1 to 3 are user or active states, 4 to 10 are system cancellations; 8 is unused. The
    /// statuses from 11 on are those the app's payment pages tell apart.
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
        /// The app's pages use these names too. Active and CanceledByUser are the names of Enabled
        /// and Canceled; the others are statuses of their own after 10, each with its own value
        /// because the pages test them side by side.
        /// </summary>
        Active = Enabled,
        CanceledByUser = Canceled,
        Scheduled = 11,
        PaidInFull = 12,
        EndDateReached = 13,
        IntervalCancelled = 14,
        Failed = 15,
        Stopped = 16,
        StoppedByCreator = 17,
        StoppedByRecipient = 18,
        StoppedForNoFundingSource = 19,
        StoppedInitiationFailure = 20,
        StoppedStoredInstrumentClosed = 21,
        CanceledByCoparent = 22,
        CanceledBySystem = 23,
        CanceledExpired = 24,
        CanceledAccountClosed = 25,
        CanceledFundingSourceRemoved = 26,
        CanceledPaymentFailed = 27,
        CanceledFailedPaymentTransfer = 28,
        CanceledByAchReturn = 29,
        CoparentBilledScheduleCanceled = 30,
        SenderBilledScheduleCanceled = 31,
        SourceInactive = 32,
        DestinationInactive = 33,
        FailedRecipientAccount = 34,
        FailedRecipientBank = 35,
        FailedSenderBank = 36,
        FailedSenderDebitCardBin = 37,
    }
}
