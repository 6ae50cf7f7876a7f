/*
 * Has the same fields as ChangePasswordParam plus a UsesBiometric flag, which is false when
 * omitted.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ChangePasswordParamV3
    {
        public string AuthToken { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public bool UsesBiometric { get; set; }
    }
}
