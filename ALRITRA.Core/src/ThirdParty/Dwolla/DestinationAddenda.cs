/*
 * Destination-side wrapper around Addenda, used by AchDetails.Destination.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class DestinationAddenda
    {
        public Addenda Addenda { get; set; }
    }
}
