/*
 * Pairs an auth token with a blob name.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class SasRequestParam
    {
        public string AuthToken { get; set; }
        public string BlobName { get; set; }
    }
}
