/*
 * Email change processing errors; one code, ServerError, at value 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum ProcessEmailChangeError
    {
        ServerError
    }
}
