namespace ALRITRA.Core.Authentication
{
    /// <summary>
    /// A token issued when biometric login is turned on; the app sends it in the "Biometric"
    /// header instead of the password.
    /// </summary>
    public class BiometricToken
    {
        public string Token { get; set; }
    }
}
