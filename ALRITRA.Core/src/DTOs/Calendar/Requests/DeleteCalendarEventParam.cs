/*
 * Auth token plus a nullable ItemID, so an absent ID differs from 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    public class DeleteCalendarEventParam
    {
        public string AuthToken { get; set; }

        public int? ItemID { get; set; }
    }
}
