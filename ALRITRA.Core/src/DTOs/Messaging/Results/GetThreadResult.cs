/*
 * Result whose payload is the ThreadViewModel for a single thread.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class GetThreadResult : ApiRequestResult<ThreadViewModel, GetThreadResultError>
    {
    }
}
