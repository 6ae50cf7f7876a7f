/*
 * Paged message thread errors; one code, ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum GetPagedMessageThreadsResultError
    {
        ServerError
    }
}
