/*
 * Journal entry delete request: an auth token and a nullable item ID.
 */
using Dapper;
using System.Data.SqlClient;

namespace PrideTor
{
    public class DeleteJournalEntryParam
    {
        public string AuthToken { get; set; }
        public int? ItemID { get; set; }
    }
}
