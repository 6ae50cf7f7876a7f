/*
 * Wraps a single CalendarEntryDTO as Event.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using ALRITRA.Core.Models.Calendar;

    public class GetEventResult
    {
        public CalendarEntryDTO Event { get; set; }
    }
}
