/*
 * Shapes the JSON for a customer lookup: a request holding customer IDs and attribute entries, and
 * a response holding a success flag and result entries. JsonProperty fixes each wire name, so
 * renaming a C# property leaves the JSON unchanged.
 */
namespace ALRITRA.Core.DTOs.EventTracking
{
    using Newtonsoft.Json;

    public class BloomReachCustomerRequestPayloadDto
    {
        [JsonProperty("customer_ids")]
        public CustomerIds CustomerIds { get; set; }

        [JsonProperty("attributes")]
        public BrAttribute[] Attributes { get; set; }
    }

    /// <summary>
    /// Every identifier is optional. A null DranevelId, EmailId or Cookie is still written as JSON
    /// null unless the serializer settings drop nulls.
    /// </summary>
    public class CustomerIds
    {
        [JsonProperty("dranevel_id")]
        public int? DranevelId { get; set; }

        [JsonProperty("email_id")]
        public string EmailId { get; set; }

        [JsonProperty("cookie")]
        public string Cookie { get; set; }
    }

    public class BrAttribute
    {
        /// <summary>
        /// Br_Type and Br_Property appear in the JSON only as type and property.
        /// </summary>
        [JsonProperty("type")]
        public string Br_Type { get; set; }

        [JsonProperty("property")]
        public string Br_Property { get; set; }
    }

    /// <summary>
    /// The top-level success is a separate bool from each BrResult's own success.
    /// </summary>
    public class BloomReachCustomerReseultDto
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("results")]
        public BrResult[] Results { get; set; }
    }

    public class BrResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
