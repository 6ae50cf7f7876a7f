/*
 * Base class giving derived models an Id that Newtonsoft.Json reads and writes as the JSON field
 * "id".
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Logging
{
    public abstract class CosmosDbModelType
    {
        [JsonProperty(PropertyName = "id")]
        public virtual string Id { get; set; }
    }
}
