/*
 * Transfer list response. TransfersEmbed returns its Transfers list from Results, and Embedded
 * redeclares the base property with this typed class for the same _embedded key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.Dwolla.Response
{
    public class GetTransfersResponse : BaseGetResponse<TransferResponse>
    {
        [JsonProperty(PropertyName = "_embedded")]
        public TransfersEmbed Embedded { get; set; }
    }

    public class TransfersEmbed : Embed<TransferResponse>
    {
        public List<TransferResponse> Transfers { get; set; }

        public override List<TransferResponse> Results()
        {
            return Transfers;
        }
    }
}
