/*
 * Pairs an auth token with a thread id and a reply id.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class NewAttachmentParam
    {
        public string AuthToken { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
    }
}
