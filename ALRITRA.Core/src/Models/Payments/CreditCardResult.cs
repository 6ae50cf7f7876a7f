/*
 * Reports the outcome of a card operation: a success flag, a message and a display message, and
 * the card's id, last four digits, expiration and type.
 */
namespace ALRITRA.Core.Models.Payments
{
    public class CreditCardResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string DisplayMessage { get; set; }
        public string CreditCardId { get; set; }
        public string CreditCardLastFour { get; set; }
        public string CreditCardExpiration { get; set; }
        public string CreditCardType { get; set; }
    }
}
