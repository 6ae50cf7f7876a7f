/*
 * Reports the outcome of inserting a purchase, with errors typed as InsertPurchaseError through
 * the shared base result.
 */
namespace ALRITRA.Core.DTOs.Purchases.Results
{
    public class InsertPurchaseResult : BaseApiRequestResult<InsertPurchaseError>
    {
    }
}
