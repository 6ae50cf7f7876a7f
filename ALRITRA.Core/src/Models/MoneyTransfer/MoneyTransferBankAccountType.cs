namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Parsed case-insensitively from the provider's bank account type ("checking", "savings").
    /// </summary>
    public enum MoneyTransferBankAccountType
    {
        Checking,
        Savings
    }
}
