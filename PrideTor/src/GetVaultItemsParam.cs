/*
 * Paging and sorting input for vault items under an optional parent; when the sort fields are
 * unset, sorting is by Name, ascending.
 */
namespace PrideTor
{
    public class GetVaultItemsParam
    {
        public int? ParentItemID { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortColumn { get; set; } = "Name";
        public string SortDirection { get; set; } = "ASC";
    }
}
