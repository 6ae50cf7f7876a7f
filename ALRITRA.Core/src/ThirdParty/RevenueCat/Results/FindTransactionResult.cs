namespace ALRITRA.Core.ThirdParty.RevenueCat.Results
{
    /// <summary>
    /// Body of a transaction lookup: the subscriber the transaction belongs to.
    /// </summary>
    public class FindTransactionResult : GetSubscriberResult
    {
    }
}
