namespace PrideTor
{
    /// <summary>
    /// Sorting is by Name ascending unless the client supplies other values. It is the same request
    /// as ALRITRA.Core's GetVaultItemsParam, so a page and the sort popover can share one object.
    /// </summary>
    public class GetVaultItemsParam : ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam
    {
    }
}
