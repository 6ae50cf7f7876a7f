/*
 * New calendar event input: auth token, subject, notes, start and end times, and a multi-day flag.
 */
using System;

namespace PrideTor
{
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
