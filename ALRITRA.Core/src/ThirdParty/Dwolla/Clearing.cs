/*
 * Clearing choice for the source and destination, held as plain strings.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Clearing
    {
        public string Source { get; set; }

        public string Destination { get; set; }
    }
}
