/*
 * Purchase insertion errors; ServerError, value 0, is the only member.
 */
namespace ALRITRA.Core.DTOs.Purchases.Results
{
    public enum InsertPurchaseError
    {
        ServerError
    }
}
