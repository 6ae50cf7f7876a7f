/*
 * Returns unseen events as CalendarEntryDTO, the element type most calendar list results here
 * share.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System;
    using global::System.Collections.Generic;

    using global::System.Text;

    using ALRITRA.Core.Models.Calendar;

    public class GetUnseenEventsResult
    {
        public List<CalendarEntryDTO> Events { get; set; }
    }
}
