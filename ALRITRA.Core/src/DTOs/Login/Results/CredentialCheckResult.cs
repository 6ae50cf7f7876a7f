/*
 * Reports a credential check: the user's name, hashed password, guid and nullable id, plus an
 * IsValid flag.
 */
namespace ALRITRA.Core.DTOs.Login.Results
{
    public class CredentialCheckResult
    {
        public string UserName { get; set; }
        public string HashedUserPassword { get; set; }
        public string UserGuid { get; set; }
        public int? UserID { get; set; }
        public bool IsValid { get; set; }
    }
}
