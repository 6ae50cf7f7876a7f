namespace ALRITRA.Core.Models.Purchases
{
    /// <summary>
    /// Members have no explicit values, so reordering them changes the stored numbers.
    /// </summary>
    public enum PurchaseSource
    {
        Webhook,
        App,
        Manual,

        /// <summary>
        /// The app's names for a purchase made in the app.
        /// </summary>
        MobileApp = App,
        iOSApp = App
    }
}
