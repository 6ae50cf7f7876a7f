/*
 * Carries a single email string, with no validation attributes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ForgotPasswordParam
    {
        public string Email { get; set; }
    }
}
