namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// A customer as Dwolla lists it; Status is its lower-case status name.
    /// </summary>
    public class CustomerResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Status { get; set; }
    }
}
