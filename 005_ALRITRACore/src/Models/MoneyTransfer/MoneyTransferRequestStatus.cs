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
    }
}
