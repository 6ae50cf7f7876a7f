/*
 * Holds the ACH addenda for the source and destination sides.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class AchDetails
    {
        public SourceAddenda Source { get; set; }

        public DestinationAddenda Destination { get; set; }
    }
}
