/*
 * Returns a day's events as CalendarEntry, not the CalendarEntryDTO the other list results here
 * use.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System.Collections.Generic;

    using ALRITRA.Core.Models.Calendar;

    public class GetEventsForDayResult
    {
        public List<CalendarEntry> Events { get; set; }
    }
}
