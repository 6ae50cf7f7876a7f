/*
 * Failure code and description text, used by MicroDepositsResponse.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla.Models
{
    public class Failure
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
