/*
 * Empty result returned when an unmatched account is deleted.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class DeleteUnmatchedAccountResult
    {
    }
}
