/*
 * Adds a BiometricToken to the user token result.
 */
using ALRITRA.Core.Authentication;

namespace ALRITRA.Core.DTOs.Token.Results
{
    public class BiometricTokenResult : UserTokenResult
    {
        public BiometricToken BiometricToken { get; set; }
    }
}
