/*
 * New message thread input carrying the caller's auth token, a subject line and the message text.
 */
using Dapper;
using System.Data.SqlClient;
using PrideTor.HelperClasses;
using PrideTor.SelmeVan;

namespace PrideTor
{
    public class NewThreadParam
    {        
        public string AuthToken { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }        
    }
}
