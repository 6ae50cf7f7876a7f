/*
 * Declares the reply result wrapper and its payload, MessageReplyResult, which holds the thread,
 * reply and case ids.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class GetCreateMessageReplyResult : ApiRequestResult<MessageReplyResult, GetCreateMessageReplyResultError>
    { }

    public class MessageReplyResult
    {
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public int CaseID { get; set; }        
    }
}
