/*
 * Holds a card token with a new expiry date and CVV.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class UpdateCreditCardParam
    {
        public string CardToken { get; set; }
        public string ExpDate { get; set; }
        public string Cvv { get; set; }

        
    }
}
