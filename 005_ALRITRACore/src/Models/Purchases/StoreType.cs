namespace ALRITRA.Core.Models.Purchases
{
    /// <summary>
    /// Members have no explicit values, so reordering them changes the stored numbers.
    /// </summary>
    public enum StoreType
    {
       AppleAppStore,
       GooglePlayStore,
       Stripe,
       Promotional,
       iTunes
    }
}
