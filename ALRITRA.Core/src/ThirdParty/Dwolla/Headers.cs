/*
 * String-to-string dictionary for headers, adding nothing beyond Dictionary.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class Headers : Dictionary<string, string>
    {
    }
}
