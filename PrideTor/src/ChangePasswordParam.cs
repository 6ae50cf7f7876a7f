/*
 * Password change request holding the caller's auth token, current password and new password.
 */
using System.Data.SqlClient;
using Dapper;

namespace PrideTor
{
    public class ChangePasswordParam
    {
        public string AuthToken { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
