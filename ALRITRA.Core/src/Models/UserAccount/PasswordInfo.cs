/*
 * Holds a user's hashed password with its format label, the user's GUID and an optional user ID.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class PasswordInfo
    {
        public string HashedUserPassword { get; set; }
        public string UserGuid { get; set; }        
        public int? UserID { get; set; }
        public string UserPasswordFormat { get; set; }
    }
}
