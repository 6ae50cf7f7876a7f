/*
 * Journal entry update: the entry ID and its new message text.
 */
using Dapper;
using System.Data.SqlClient;

namespace PrideTor
{
    public class UpdateJournalEntryParam
    {
        public int JournalEntryID { get; set; }
        public string Message { get; set; }
    }
}
