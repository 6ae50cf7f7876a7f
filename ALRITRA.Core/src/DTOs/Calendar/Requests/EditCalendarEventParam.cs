/*
 * Edit parameters for an existing event, carrying DateTime values rather than the tick strings
 * EditEventRequest uses; ItemID is nullable.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System;

    public class EditCalendarEventParam
    {
        public string AuthToken { get; set; }

        public int? ItemID { get; set; }

        public string Subject { get; set; }

        public string Notes { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
