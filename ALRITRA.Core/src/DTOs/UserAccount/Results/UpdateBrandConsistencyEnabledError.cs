/*
 * Brand consistency update errors; ServerError (0) is the sole code.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum UpdateBrandConsistencyEnabledError
    {
        ServerError
    }
}
