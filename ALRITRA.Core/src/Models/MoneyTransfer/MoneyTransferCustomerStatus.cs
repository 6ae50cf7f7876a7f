namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Unverified to Deactivated are the provider's customer statuses (parsed from its status text); the rest are the app's own states.
    /// Active is the newer pages' name for Verified (they continue on Active, the older pages on Verified).
    /// </summary>
    public enum MoneyTransferCustomerStatus
    {
        None = 0,
        Unverified,
        Retry,
        Kba,
        Document,
        Verified,
        Suspended,
        Deactivated,
        WaitingForData,
        SuspendedConfirmationInProgress,
        SuspendedConfirmationNeeded,
        Inactive,
        KycFailed,
        RiskRejected,
        RvTerminated,
        Incomplete,
        Failed,
        MissingCoparent,
        WaitingOnCoparent,
        FailedWithRetry = Retry,
        Documentrequired = Document,
        Active = Verified
    }
}
