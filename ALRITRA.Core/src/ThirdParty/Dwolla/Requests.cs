/*
 * Request bodies for tokens, transfers, fees and document uploads. Each _links key binds to a
 * Dictionary of Link.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class AppTokenRequest
    {
        /// <summary>
        /// GrantType has no setter and always yields client_credentials. Key and Secret are the
        /// caller's only inputs.
        /// </summary>
        public string GrantType { get { return "client_credentials"; } }
        public string Key { get; set; }
        public string Secret { get; set; }
    }

    public class CreateTransferRequest
    {
        [JsonProperty(PropertyName = "_links")]
        public Dictionary<string, Link> Links { get; set; }

        public Money Amount { get; set; }

        public Dictionary<string, string> Metadata { get; set; }
        
        public Clearing Clearing { get; set; }

        public List<FeeRequest> Fees { get; set; }

        public string CorrelationId { get; set; }
    }

    public class FeeRequest
    {
        [JsonProperty(PropertyName = "_links")]
        public Dictionary<string, Link> Links { get; set; }
        public Money Amount { get; set; }
    }

    public class UploadCustomerDocumentRequest
    {
        public string DocumentType { get; set; }
        public UploadDocument Document { get; set; }
    }
}
