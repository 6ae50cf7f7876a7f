namespace ALRITRA.Core.ThirdParty.RevenueCat.Results
{
    /// <summary>
    /// Body of a subscriber lookup that creates the subscriber when missing; same shape as
    /// GetSubscriberResult.
    /// </summary>
    public class GetOrCreateSubscriberResult : GetSubscriberResult
    {
    }
}
