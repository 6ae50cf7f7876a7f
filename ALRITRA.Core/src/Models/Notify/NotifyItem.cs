/*
 * Carries a notification as an event name, recipient and sender user ids, and one item id.
 */
namespace ALRITRA.Core.Models.Notify
{
    public class NotifyItem
    {
        public string EventName { get; set; }
        public int ToUserID { get; set; }
        public int FromUserID { get; set; }
        public int ItemID { get; set; }
    }
}
