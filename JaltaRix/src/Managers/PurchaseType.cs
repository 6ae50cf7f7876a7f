/*
 * Separates subscription purchases from minute purchases; Subscription is zero and the default.
 */
namespace JaltaRix.Managers
{
    public enum PurchaseType
    {
        Subscription = 0,
        Minutes
    }
}
