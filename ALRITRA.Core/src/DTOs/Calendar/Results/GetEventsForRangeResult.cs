/*
 * Returns CalendarEntryDTO events for a requested tick range.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System.Collections.Generic;

    using ALRITRA.Core.Models.Calendar;

    public class GetEventsForRangeResult
    {
        public List<CalendarEntryDTO> Events { get; set; }
    }
}
