/*
 * Passport number and issuing country, both held as plain strings.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Passport
    {
        public string Number { get; set; }

        public string Country { get; set; }
    }
}
