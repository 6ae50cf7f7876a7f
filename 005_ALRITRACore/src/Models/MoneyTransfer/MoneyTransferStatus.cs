namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Values start at 1, so a default of zero is not a valid status.
    /// </summary>
    public enum MoneyTransferStatus
    {
        Pending = 1,
        Processed = 2,
        Failed = 3,
        Cancelled = 4,
    }
}
