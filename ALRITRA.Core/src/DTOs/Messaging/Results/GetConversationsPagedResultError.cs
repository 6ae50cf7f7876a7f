/*
 * Paged conversation fetch errors; only ServerError, valued 0.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum GetConversationsPagedResultError
    {
        ServerError
    }
}
