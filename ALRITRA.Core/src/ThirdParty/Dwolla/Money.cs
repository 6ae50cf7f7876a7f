/*
 * Amount as a decimal value with a currency code string.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Money
    {
        public decimal Value { get; set; }

        public string Currency { get; set; }
    }
}
