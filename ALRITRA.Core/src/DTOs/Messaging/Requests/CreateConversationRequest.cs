/*
 * Carries the subject and first message of a new conversation with a RequestId, and implements
 * IRequestIdRequest.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class CreateConversationRequest : IRequestIdRequest
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public string RequestId { get; set; }
    }
}
