/*
 * Treats two info-library fields as "equal" only when they are the same saved item whose content
 * or type has changed.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.Models.InfoLibrary
{
    public class InfoLibraryFieldChangeComparer:IEqualityComparer<InfoLibraryField>
    {
        public bool Equals(InfoLibraryField x,InfoLibraryField y)
        {
            // With ItemID 5 on both sides, content "a" against "b" gives true and "a" against "a"
            // gives false. An ItemID of 0 or a null gives false.
            return 
                x != null && y != null &&
                x.ItemID != 0 && y.ItemID != 0 &&
                x.ItemID == y.ItemID &&
                (x.Content != y.Content || x.Type != y.Type);
        }

        public int GetHashCode(InfoLibraryField obj)
        {
            return obj.ItemID.GetHashCode();
        }
    }
}
