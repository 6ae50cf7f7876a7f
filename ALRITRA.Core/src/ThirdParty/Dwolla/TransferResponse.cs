namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// A transfer as Dwolla reports it; Status is its lower-case status name ("pending",
    /// "processed", ...).
    /// </summary>
    public class TransferResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Status { get; set; }
    }
}
