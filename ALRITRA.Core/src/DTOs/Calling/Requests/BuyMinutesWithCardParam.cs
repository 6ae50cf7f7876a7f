/*
 * Buys a plan item with card details entered directly, expiry as one string; MakeDefault stays
 * false unless the caller sets it.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class BuyMinutesWithCardParam
    {
        public int PlanItemID { get; set; }

        public string OrderID { get; set; }

        public string CardHolderName { get; set; }

        public string CardNumber { get; set; }

        public string ExpDate { get; set; }

        public string Cvv { get; set; }

        public bool MakeDefault { get; set; }
    }
}
