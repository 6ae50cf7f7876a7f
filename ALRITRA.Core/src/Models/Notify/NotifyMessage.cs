/*
 * Carries a message notification as an event name, recipient and sender user ids, a thread id and
 * a subject.
 */
namespace ALRITRA.Core.Models.Notify
{
    public class NotifyMessage
    {
        public string EventName { get; set; }
        public int ToUserID { get; set; }
        public int FromUserID { get; set; }
        public int ThreadID { get; set; }
        public string Subject { get; set; }
    }
}
