/*
 * Unmatched account deletion errors; only ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum DeleteUnmatchedAccountError
    {
        ServerError
    }
}
