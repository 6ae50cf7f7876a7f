/*
 * Reply input: an auth token, the target thread ID and the message text.
 */
using System.Data.SqlClient;
using PrideTor.HelperClasses;
using Dapper;

namespace PrideTor
{
    public class NewReplyParam
    {
        public string AuthToken { get; set; }
        public int ThreadID { get; set; }
        public string Message { get; set; }
    }
}
