/*
 * Says whose balance went negative in a money transfer, numbered from 1.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferNegativeBalanceType
    {
        RecieversBalanceNegative = 1,
        SendersBalanceNegative = 2,
        SendersBalanceNegativeWithNextDayACH = 3
    }
}
