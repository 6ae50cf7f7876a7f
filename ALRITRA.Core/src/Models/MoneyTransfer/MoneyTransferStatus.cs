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
        /// <summary>
        /// A transfer the paying parent turned down; the transfer pages show it like a cancelled one.
        /// </summary>
        Declined = 5,

        /// <summary>
        /// The app's pages also use these names; they share the value of the status they stand for.
        /// </summary>
        Completed = Processed,
        Paid = Processed,
        Accepted = Processed,
        CanceledByUser = Cancelled,
        Canceled = Cancelled,
    }
}
