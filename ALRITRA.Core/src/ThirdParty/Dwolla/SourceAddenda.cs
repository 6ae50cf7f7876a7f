/*
 * Source-side wrapper around Addenda, used by AchDetails.Source.
 */
namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class SourceAddenda
    {
        public Addenda Addenda { get; set; }
    }
}
