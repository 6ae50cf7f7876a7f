namespace ALRITRA.Core.DTOs.Vault.Requests
{
    /// <summary>
    /// One page of a vault folder's items; a null ParentItemID asks for the top level. Sorting is by
    /// Name ascending unless the client supplies other values (the pages send their SortColumnEnum
    /// and SortDirectionEnum names, e.g. "CreatedDate" and "DESC").
    /// </summary>
    public class GetVaultItemsParam
    {
        public int? ParentItemID { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortColumn { get; set; } = "Name";
        public string SortDirection { get; set; } = "ASC";
    }
}
