/*
 * Result of a credential check: user name, hashed password, user GUID as a string, user ID and a
 * validity flag.
 */
namespace PrideTor
{
    public class CredentialCheckResult
    {
        public string UserName { get; set; }
        public string HashedUserPassword { get; set; }
        public string UserGuid { get; set; }
        public int UserID { get; set; }
        public bool IsValid { get; set; }
    }
}
