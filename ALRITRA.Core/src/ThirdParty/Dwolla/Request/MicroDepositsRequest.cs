/*
 * Carries two Money amounts, Amount1 and Amount2, for micro-deposits.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla.Request
{
    public class MicroDepositsRequest
    {
        public Money Amount1 { get; set; }

        public Money Amount2 { get; set; }
    }
}
