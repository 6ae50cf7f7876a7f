namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Keep the numbers as they are rather than renumbering. Accepted is 2, the answered request
    /// between Requested and Declined. The app's pages also use the other names below; they share
    /// the value of the status they stand for.
    /// </summary>
    public enum MoneyTransferRequestStatus
    {
        Requested = 1,
        Accepted = 2,
        Declined = 3,
        Canceled = 4,

        Pending = Requested,
        Approved = Accepted,
        Rejected = Declined,
        Cancelled = Canceled,
    }
}
