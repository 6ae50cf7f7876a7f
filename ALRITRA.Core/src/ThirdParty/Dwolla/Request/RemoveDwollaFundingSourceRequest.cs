/*
 * Funding-source removal body. Removed defaults to true, so only Id needs setting.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla.Request
{
    public class RemoveDwollaFundingSourceRequest
    {
        public bool Removed { get; set; } = true;
        public string Id { get; set; }
    }
}
