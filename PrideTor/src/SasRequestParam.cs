/*
 * SAS request that names a blob and carries the caller's auth token.
 */
using System.Data.SqlClient;
using PrideTor.SelmeVan;

namespace PrideTor
{
    public class SasRequestParam
    {
        public string AuthToken { get; set; }
        public string BlobName { get; set; }
    }
}
