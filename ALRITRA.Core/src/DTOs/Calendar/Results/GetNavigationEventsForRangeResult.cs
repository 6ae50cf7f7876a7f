/*
 * Same element type as GetEventsForRangeResult, but the list is exposed as NavigationEvents.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System;
    using global::System.Collections.Generic;

    using ALRITRA.Core.Models.Calendar;
    using ALRITRA.Core.Models.Calling;

    public class GetNavigationEventsForRangeResult
    {
        public List<CalendarEntryDTO> NavigationEvents { get; set; }
    }
}
