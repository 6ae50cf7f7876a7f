/*
 * Describes a password change by its type and the new password hash, plus the old hash when one is
 * supplied.
 */
namespace ALRITRA.Core.Models.Logging
{
    public class PasswordChange
    {
        /// <summary>
        /// OldPasswordHash stays null with this constructor; use the three-argument form to record
        /// both hashes.
        /// </summary>
        public PasswordChange(PasswordChangeType type, string newPasswordHash)
        {
            Type = type;
            NewPasswordHash = newPasswordHash;
        }

        public PasswordChange(PasswordChangeType type, string oldPasswordHash, string newPasswordHash)
        {
            Type = type;
            OldPasswordHash = oldPasswordHash;
            NewPasswordHash = newPasswordHash;
        }

        public PasswordChangeType Type { get; set; }

        public string OldPasswordHash { get; set; }

        public string NewPasswordHash { get; set; }
    }
}
