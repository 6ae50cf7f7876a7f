/*
 * Holds connection settings for an Azure search index, with a default index name.
 */
namespace ALRITRA.Core.Models
{
    public class AzureSearch
    {
        public string Url { get; set; }
        public string ApiKey { get; set; }
        public string IndexName { get; set; } = "global-search-index";
    }
}
