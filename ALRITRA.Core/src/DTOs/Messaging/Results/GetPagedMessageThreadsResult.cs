/*
 * Result wrapping one MessageThreadsPagedResultsDto page of threads.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class GetPagedMessageThreadsResult : ApiRequestResult<MessageThreadsPagedResultsDto, GetPagedMessageThreadsResultError>
    {
    }
}
