/*
 * Adds new refresh and biometric token objects to the replacement token. It shares
 * DisableMfaSmsError codes with the non-V3 result.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class DisableMfaSmsResultV3 : BaseApiRequestResult<DisableMfaSmsError>
    {
        public string NewToken { get; set; }
        public RefreshToken NewRefreshToken { get; set; }
        public BiometricToken NewBiometricToken { get; set; }
    }
}
