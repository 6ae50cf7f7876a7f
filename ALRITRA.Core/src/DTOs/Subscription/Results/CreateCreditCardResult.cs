/*
 * Reports card creation as a success flag, a card token, an error message and an integer error
 * code, by implementing IApiResult directly instead of using a generic base.
 */
namespace ALRITRA.Core.DTOs.Subscription.Results
{
    public class CreateCreditCardResult : IApiResult
    {
        public bool Success { get; set; }
        public string CardToken { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
    }

}
