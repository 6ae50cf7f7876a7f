namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Value 2 is unused; keep the numbers as they are rather than renumbering.
    /// </summary>
    public enum MoneyTransferRequestStatus
    {
        Requested = 1,
        Declined = 3,
        Canceled = 4,
        Accepted = 5,

        // The app's pages also use the names below; they share the value of the status they stand for.
        Pending = Requested,
        Approved = Accepted,
        Rejected = Declined,
        Cancelled = Canceled,
    }
}
