/*
 * Coparent state fetch errors; ServerError (0) is the only code.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetCoparentStateError
    {
        ServerError
    }
}
