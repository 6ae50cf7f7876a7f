namespace ALRITRA.Core.Models.Calling
{
    /// <summary>
    /// One pack of extra calling minutes offered for purchase. The purchase pages show
    /// "Add {Minutes} minutes for {PriceApple:C2}"; AppleProductID is the App Store product on iOS and
    /// the store package identifier on Android.
    /// </summary>
    public class CallAddonMinutesPlan
    {
        public int Minutes { get; set; }
        public decimal PriceApple { get; set; }
        public string AppleProductID { get; set; }
    }
}
