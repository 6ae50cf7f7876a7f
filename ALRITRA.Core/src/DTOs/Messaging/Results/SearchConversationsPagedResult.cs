/*
 * Result whose payload is a sequence of MessagingThread objects from a conversation search.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class SearchConversationsPagedResult : ApiRequestResult<IEnumerable<MessagingThread>, SearchConversationsPagedResultError>
    {
    }
}
