/*
 * List of addenda text values, wrapped by SourceAddenda and DestinationAddenda.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Addenda
    {
        public List<string> Values { get; set; }
    }
}
