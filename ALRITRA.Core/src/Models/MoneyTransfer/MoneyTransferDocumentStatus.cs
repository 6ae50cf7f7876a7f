namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Parsed case-insensitively from the provider's document status text.
    /// </summary>
    public enum MoneyTransferDocumentStatus
    {
        Pending,
        Reviewed
    }
}
