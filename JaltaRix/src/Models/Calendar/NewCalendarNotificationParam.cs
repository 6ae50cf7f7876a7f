/*
 * Carries an unseen calendar event count, an item ID and a multi-day flag as one parameter object.
 */
namespace JaltaRix.Models.Calendar
{
    public class NewCalendarNotificationParam
    {
        public int UnseenEventsCount { get; set; }
        public int ItemID { get; set; }
        public bool IsMultidayEvent { get; set; }
    }
}
