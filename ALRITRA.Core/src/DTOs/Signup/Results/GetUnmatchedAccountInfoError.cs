/*
 * Unmatched account info errors; one code, ServerError, equal to 0.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum GetUnmatchedAccountInfoError
    {
        ServerError
    }
}
