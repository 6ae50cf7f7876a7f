namespace ALRITRA.Core.Models.MoneyTransfer
{
    /// <summary>
    /// Standard and Express under the spellings the screens use; each spelling of a kind has the same value.
    /// </summary>
    public enum MoneyTransferClearingType
    {
        Standard = 0,
        Express = 1,
        STANDARD = Standard,
        EXPRESS = Express,
        ExpressPay = Express
    }
}
