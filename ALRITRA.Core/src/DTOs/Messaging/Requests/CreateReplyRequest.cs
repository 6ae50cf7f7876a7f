/*
 * Carries a ThreadID, reply text and RequestId, the same members as CreateMessageRequest, and
 * implements IRequestIdRequest.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class CreateReplyRequest : IRequestIdRequest
    {
        public int ThreadID { get; set; }
        public string Message { get; set; }
        public string RequestId { get; set; }
    }
}
