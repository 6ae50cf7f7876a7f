/*
 * Extends the password-change result with a new refresh token and a biometric token beside the
 * auth token. All three stay null unless set.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ChangePasswordResultV3 : BaseApiRequestResult<ChangePasswordError>
    {
        public string NewAuthToken { get; set; }
        public RefreshToken NewRefreshToken { get; set; }
        public BiometricToken NewBiometricToken { get; set; }
    }
}
