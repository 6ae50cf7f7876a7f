/*
 * Names the three SecureStorage keys that AppSettings also uses as literal strings.
 */
namespace JaltaRix.Data
{
    public class SecureStorageKeys
    {
        public const string BiometricToken = "BiometricToken";
        public const string BiometricUserID = "BiometricUserID";
        public const string LastAuthorizedUserID = "LastAuthorizedUserID";
    }
}
