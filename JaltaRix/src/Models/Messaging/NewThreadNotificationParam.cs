/*
 * Carries an unread thread count and a thread ID as one parameter object.
 */
namespace JaltaRix.Models.Messaging
{
    public class NewThreadNotificationParam
    {
        public int UnreadThreadsCount { get; set; }
        public int ThreadID { get; set; }
    }
}
