/*
 * Calendar event edit request: auth token, nullable item ID, subject, notes, and start and end
 * times that are non-nullable and default to DateTime.MinValue when unset.
 */
using System;
using Dapper;
using System.Data.SqlClient;

namespace PrideTor
{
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
