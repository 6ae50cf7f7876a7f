/*
 * New folder input: an optional parent item ID, a name and a description.
 */
namespace PrideTor
{
    public class NewFolderParam
    {
        public int? ParentItemID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
