namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// A funding source (bank account) as Dwolla reports it. Status and BankAccountType are
    /// lower-case names ("verified", "checking", ...).
    /// </summary>
    public class FundingSourceResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Status { get; set; }

        public string BankAccountType { get; set; }

        public string Name { get; set; }

        public string BankName { get; set; }

        public bool Removed { get; set; }
    }
}
