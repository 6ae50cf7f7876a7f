/*
 * Names itself as its payload type, so the payload is another NewConversationResult; the class
 * also carries ThreadID, ReplyID and CaseID directly.
 */
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class NewConversationResult : ApiRequestResult<NewConversationResult, GetNewConversationResultError>
    {
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public int CaseID { get; set; }
    }
}
