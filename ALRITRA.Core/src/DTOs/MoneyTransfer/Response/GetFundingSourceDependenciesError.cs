/*
 * Funding source dependency errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetFundingSourceDependenciesError
    {
        ServerError
    }
}
