/*
 * Funding source list errors; ServerError, value 0, is the sole code.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetFundingSourcesError
    {
        ServerError
    }
}
