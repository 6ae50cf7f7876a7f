/*
 * Carries the auth token plus the current and new passwords for a password change.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ChangePasswordParam
    {
        public string AuthToken { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
