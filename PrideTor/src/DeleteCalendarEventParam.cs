/*
 * Calendar event delete request; ItemID is nullable, so it may be absent.
 */
using Dapper;
using System.Data.SqlClient;

namespace PrideTor
{
    public class DeleteCalendarEventParam
    {
        public string AuthToken { get; set; }
        public int? ItemID { get; set; }
    }
}
