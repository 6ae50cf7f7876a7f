/*
 * Returns deleted events as a list of CalendarEntryDTO.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System.Collections.Generic;

    using ALRITRA.Core.Models.Calendar;

    public class GetDeletedEventsResult
    {
        public List<CalendarEntryDTO> Events { get; set; }
    }
}
