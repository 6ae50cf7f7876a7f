/*
 * Defines queue message bodies for push notifications, each deriving from QMBase and carrying the
 * user, item, thread and badge data its kind needs. Every subclass constructor stamps MessageType
 * with the matching PushMessageType string, so a body built through its constructor always has its
 * tag set. MessageType is the one field all of them share, so code reading a body can check it
 * before choosing the concrete class.
 */
namespace ALRITRA.Core.Models.Push
{
    /// <summary>
    /// Carries only MessageType, which no code here sets except the subclass constructors.
    /// </summary>
    public class QMBase
    {
        public string MessageType { get; set; }
    }
    public class QMBasicMessage : QMBase
    {
        public string Message { get; set; }

        public int UserID { get; set; }
        public QMBasicMessage() { MessageType = PushMessageType.BasicMessage; }
    }
    public class QMCalendarMessage : QMBase
    {
        public string Message { get; set; }
        public int CalendarBadgeValue { get; set; }
        public int UserID { get; set; }
        public int ItemID { get; set; }
        public string CalendarEventType { get; set; }
        public QMCalendarMessage() { MessageType = PushMessageType.Calendar; }
    }
    public class QMCalendarReminderMessage : QMBase
    {
        public string Message { get; set; }
        public int UserID { get; set; }
        public int ItemID { get; set; }
        public QMCalendarReminderMessage() { MessageType = PushMessageType.CalendarReminder; }
    }
    public class QMNewMessage : QMBase
    {
        public string Message { get; set; }
        public int BadgeValue { get; set; }
        public int UserID { get; set; }
        public int ThreadID { get; set; }
        /// <summary>
        /// MessagingThreadItemId is a long while ThreadID is an int, the same pairing as the (int,
        /// long) tuple that MessagesNewMessagePushPayload takes.
        /// </summary>
        public long MessagingThreadItemId { get; set; }

        public QMNewMessage() { MessageType = PushMessageType.NewMessage; }

    }
    public class QMNewViewEventMessage : QMBase
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int ThreadID { get; set; }

        /// <summary>
        /// This is the only body with no parameterless constructor; Newtonsoft can still build it
        /// by matching the parameter names userID, itemID and threadID to the JSON properties.
        /// </summary>
        public QMNewViewEventMessage(int userID, int itemID, int threadID)
        {
            MessageType = PushMessageType.NewViewEvent;
            ItemID = itemID;
            ThreadID = threadID;
            UserID = userID;
        }
    }

}
