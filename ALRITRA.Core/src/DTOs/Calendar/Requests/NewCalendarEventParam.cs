/*
 * New-event parameters using DateTime values and an auth token rather than tick strings;
 * IsMultiDay defaults to false.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System;

    public class NewCalendarEventParam
    {
        public string AuthToken { get; set; }

        public string Subject { get; set; }

        public string Notes { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IsMultiDay { get; set; }
    }
}
