using System.Collections.Generic;
using ALRITRA.Core.ThirdParty.Dwolla;
using ALRITRA.Core.ThirdParty.Dwolla.Models;

namespace ALRITRA.Core.DTO.Dwolla.Response
{
    /// <summary>
    /// One verification document read from Dwolla. Status, Type and FailureReason are names
    /// ("pending", "passport", ...); AllFailureReasons lists every reason with its description.
    /// </summary>
    public class GetDwollaDocumentResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public string FailureReason { get; set; }

        public List<Failure> AllFailureReasons { get; set; }
    }
}
