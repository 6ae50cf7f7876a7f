/*
 * Names a new folder and gives its description and a nullable parent item ID.
 */
namespace ALRITRA.Core.DTOs.Vault.Requests
{
    public class NewFolderParam
    {
        public int? ParentItemID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
