namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Parsed case-insensitively from the provider's document failure reason text.
    /// </summary>
    public enum MoneyTransferDocumentFailureStatus
    {
        ScanNotReadable,
        ScanNotUploaded,
        ScanIdTypeNotSupported,
        ScanNameMismatch,
        ScanFailedOther,
        ScanDobMismatch,
        ScanIdExpired,
        ScanIdUnrecognized,
        BusinessDocNotSupported,
        BusinessNameMismatch,
        BusinessTypeMismatch
    }
}
