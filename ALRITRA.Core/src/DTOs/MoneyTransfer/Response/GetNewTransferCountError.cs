/*
 * New transfer count errors; ServerError (0) is the only member.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetNewTransferCountError
    {
        ServerError
    }
}
