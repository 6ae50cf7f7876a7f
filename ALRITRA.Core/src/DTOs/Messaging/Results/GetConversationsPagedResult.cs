/*
 * Result whose payload is a sequence of MessagingThread objects for one page of conversations.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class GetConversationsPagedResult : ApiRequestResult<IEnumerable<MessagingThread>, GetConversationsPagedResultError>
    {
    }
}
