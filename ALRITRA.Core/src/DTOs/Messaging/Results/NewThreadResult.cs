/*
 * Result whose payload is a NewConversationResult holding thread, reply and case ids.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class NewThreadResult : ApiRequestResult<NewConversationResult, NewThreadResultError>
    {
    }
}
