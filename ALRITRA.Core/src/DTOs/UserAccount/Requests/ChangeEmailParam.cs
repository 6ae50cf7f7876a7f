/*
 * Carries only the new email address for an email change.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ChangeEmailParam
    {
        public string NewEmail { get; set; }
    }
}
