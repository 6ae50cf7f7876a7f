/*
 * Lets a page expose its new, edited and deleted items as three separate settable lists.
 */
using System.Collections.Generic;

namespace JaltaRix
{
    public interface IUpdateableCollectionPage<T>
    {
        List<T> NewItems { get; set; }

        List<T> EditedItems { get; set; }

        List<T> DeletedItems { get; set; }
    }
}
