/*
 * New journal entry input: the auth token and the message text.
 */
using Dapper;
using System.Data.SqlClient;

namespace PrideTor
{
    public class NewJournalEntryParam
    {
        public string AuthToken { get; set; }
        public string Message { get; set; }
    }
}
