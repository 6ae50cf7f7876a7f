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
       iTunes,
       /// <summary>
       /// Receipts of purchases the Android app makes through RevenueCat.
       /// </summary>
       RevenueCat,

       /// <summary>
       /// The app's names for the stores it buys from.
       /// </summary>
       Itunes = iTunes,
       GooglePlay = GooglePlayStore,
       Google = GooglePlayStore
    }
}
