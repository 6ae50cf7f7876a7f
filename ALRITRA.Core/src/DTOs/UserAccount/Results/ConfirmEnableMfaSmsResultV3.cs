/*
 * Adds refresh and biometric token objects to the ConfirmEnableMfaSmsResult fields. It derives
 * from the base result rather than from that class.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ConfirmEnableMfaSmsResultV3 : BaseApiRequestResult<ConfirmEnableMfaSmsError>
    {
        public string NewToken { get; set; }
        public string MfaCookie { get; set; }
        public RefreshToken NewRefreshToken { get; set; }
        public BiometricToken NewBiometricToken { get; set; }
    }
}
