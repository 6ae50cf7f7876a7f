/*
 * Carries a single phone number string, with no validation attributes applied.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class SendVerificationCodeRequest
    {
        public string PhoneNumber { get; set; }
    }
}
