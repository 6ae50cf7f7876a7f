using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTO.Dwolla.Response
{
    /// <summary>
    /// One customer read from Dwolla; Status is its lower-case status name.
    /// </summary>
    public class GetCustomerResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Status { get; set; }
    }
}
