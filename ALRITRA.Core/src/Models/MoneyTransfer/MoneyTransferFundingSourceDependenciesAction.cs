namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// What happens to a removed funding source's pending activity: moved to another account, or cancelled.
    /// </summary>
    public enum MoneyTransferFundingSourceDependenciesAction
    {
        AssignToDifferentAccount = 0,
        Cancel = 1,
        COMPLETED = AssignToDifferentAccount,
        SHUTDOWN = Cancel
    }
}
