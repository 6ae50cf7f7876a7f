/*
 * Buys a plan item using a stored CardToken instead of raw card fields.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class BuyMinutesParam
    {
        public int PlanItemID { get; set; }

        public string OrderID { get; set; }

        public string CardToken { get; set; }
    }
}
