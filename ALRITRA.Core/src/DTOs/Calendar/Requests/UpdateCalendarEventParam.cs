/*
 * Update parameters with start and end held as strings, plus an IsNew flag that defaults to false.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    public class UpdateCalendarEventParam
    {
        public int ItemId { get; set; }

        public string Subject { get; set; }

        public string Notes { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public bool IsNew { get; set; }
    }
}
