/*
 * Carries a subject, first message and RequestId, the same members as CreateConversationRequest,
 * and implements IRequestIdRequest.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class CreateThreadRequest : IRequestIdRequest
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public string RequestId { get; set; }
    }
}
