/*
 * Carries message text for an existing thread, named by ThreadID, with a RequestId, and implements
 * IRequestIdRequest.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class CreateMessageRequest : IRequestIdRequest
    {
        public int ThreadID { get; set; }
        public string Message { get; set; }
        public string RequestId { get; set; }
    }
}
