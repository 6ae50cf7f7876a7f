/*
 * Forgot-password request carrying only the account email.
 */
namespace PrideTor
{
    public class ForgotPasswordParam
    {
        public string Email { get; set; }
    }
}
