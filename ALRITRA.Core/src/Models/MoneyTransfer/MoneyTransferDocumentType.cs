namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Parsed case-insensitively from the provider's document type text ("passport", "license", "idCard", "other").
    /// </summary>
    public enum MoneyTransferDocumentType
    {
        Passport,
        License,
        IdCard,
        Other
    }
}
