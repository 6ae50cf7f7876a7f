/*
 * Holds a country's code, display text and region code as plain settable properties.
 */
namespace JaltaRix.Models.Calling
{
    public class CountryCode
    {
        public string Code { get; set; }
        public string CountryDisplayText { get; set; }
        public string RegionCode { get; set; }
    }
}
