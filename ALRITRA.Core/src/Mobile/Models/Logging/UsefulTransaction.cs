namespace ALRITRA.Core.Mobile.Models.Logging
{
    /// <summary>
    /// One purchase that is not a subscription (a minutes pack), for logging.
    /// </summary>
    public class UsefulTransaction
    {
        public string ProductId { get; set; }
        public string PurchaseDate { get; set; }
        public string RevenuecatId { get; set; }
    }
}
