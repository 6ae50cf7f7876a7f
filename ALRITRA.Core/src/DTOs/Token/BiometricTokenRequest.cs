/*
 * Holds the refresh token sent to get a biometric token.
 */
namespace ALRITRA.Core.DTOs.Token
{
    public class BiometricTokenRequest
    {
        public string RefreshToken { get; set; }
    }
}
