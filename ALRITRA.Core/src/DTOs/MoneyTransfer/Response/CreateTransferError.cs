/*
 * Transfer creation errors, numbered 0 to 8 in order; upper-case names such as GENERAL_ERROR start
 * at 5.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum CreateTransferError
    {
        ServerError,
        UnknownError,
        ValidationError,
        CannotSendMoney,
        InsufficientFunds,
        GENERAL_ERROR,
        PARTNER_ERROR,
        BASE_VALIDATION_FAILED,
        INSUFFICIENT_FUNDS
    }
}
