/*
 * Attachment context: an auth token plus thread and reply IDs; both IDs are non-nullable, so unset
 * values read as 0.
 */
using System.Data.SqlClient;
using PrideTor.HelperClasses;
using PrideTor.SelmeVan;
using Dapper;

namespace PrideTor
{
    public class NewAttachmentParam
    {
        public string AuthToken { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }        
    }
}
