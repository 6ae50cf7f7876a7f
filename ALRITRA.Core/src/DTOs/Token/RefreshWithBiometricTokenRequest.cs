/*
 * Holds the user ID, biometric token and client details (IP address, user agent and application
 * ID) used to refresh with a biometric token.
 */
namespace ALRITRA.Core.DTOs.Token
{
    public class RefreshWithBiometricTokenRequest
    {
        public int UserId { get; set; }
        public string BiometricToken { get; set; }
        public string IpAddress { get; set; }
        public string UserAgent { get; set; }
        public string ApplicationId { get; set; }
    }
}
