/*
 * Six money transfer fee kinds, numbered 0 (FREE) to 5 in order.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferFeeType
    {
        FREE,
        STANDARD,
        REPEAT,
        BUSINESS,
        FREE_WITH_FLAT_RATE,
        STANDARD_WITH_FLAT_RATE
    }
}
