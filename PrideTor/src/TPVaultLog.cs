/*
 * Writes vault activity records through the dbo.usp_TPVaultLog_Insert stored procedure.
 * LogDownloadAsync tags an entry with the Download action and passes the vault item as target A.
 * The private writers, one synchronous and one async, build the same five parameters and open
 * their own connection for each entry. VaultLogEntryInfo holds the same fields as a plain object.
 */
using System;
using System.Threading.Tasks;
using PrideTor.HelperClasses;
using System.Data.SqlClient;
using System.Security.AccessControl;

namespace PrideTor
{
    public class TPVaultLog
    {        
        public async static Task LogDownloadAsync(int userID, string userIp, int vaultItemID)
        {
            // Target B is left null, so it is stored as DBNull.
            await AddVaultLogEntryAsync(userID, userIp, TPVaultLogActionID.Download, targetAID: vaultItemID);
        }
        
        private static void AddVaultLogEntry(int userId,
           string userIp,
           TPVaultLogActionID actionId,
           int? targetAID = null,
           int? targetBID = null)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "dbo.usp_TPVaultLog_Insert";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@UserID", System.Data.SqlDbType.Int).Value = userId;
                cmd.Parameters.Add("@UserIP", System.Data.SqlDbType.NVarChar).Value = userIp;
                // The enum is sent as its int value, so the numbers in TPVaultLogActionID are what
                // the log stores.
                cmd.Parameters.Add("@ActionID", System.Data.SqlDbType.Int).Value = (int)actionId;
                // A null nullable boxes to null and ?? swaps in DBNull.Value; ADO.NET does not
                // send a parameter whose Value is plain null, so the procedure would see it as
                // missing.
                cmd.Parameters.Add("@TargetAID", System.Data.SqlDbType.Int).Value = (object)targetAID ?? DBNull.Value;
                cmd.Parameters.Add("@TargetBID", System.Data.SqlDbType.Int).Value = (object)targetBID ?? DBNull.Value;

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private static async Task AddVaultLogEntryAsync(int userId,
           string userIp,
           TPVaultLogActionID actionId,
           int? targetAID = null,
           int? targetBID = null)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = "dbo.usp_TPVaultLog_Insert";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@UserID", System.Data.SqlDbType.Int).Value = userId;
                cmd.Parameters.Add("@UserIP", System.Data.SqlDbType.NVarChar).Value = userIp;
                cmd.Parameters.Add("@ActionID", System.Data.SqlDbType.Int).Value = (int)actionId;
                cmd.Parameters.Add("@TargetAID", System.Data.SqlDbType.Int).Value = (object)targetAID ?? DBNull.Value;
                cmd.Parameters.Add("@TargetBID", System.Data.SqlDbType.Int).Value = (object)targetBID ?? DBNull.Value;

                // The open is awaited before the command runs, and the using block disposes the
                // connection once the insert finishes.
                await conn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Explicit values 1 to 4; renumbering them would change how existing log rows read.
        /// </summary>
        public enum TPVaultLogActionID
        {
            Login = 1,
            Logout = 2,
            Deleted = 3,
            Download = 4
        }
    }

    public class VaultLogEntryInfo
    {
        /// <summary>
        /// Copies the user, IP, action and targets into the properties.
        /// </summary>
        public VaultLogEntryInfo(int userId, string userIp, int? accountId, TPVaultLog.TPVaultLogActionID actionId, int? targetAID = null, int? targetBID = null)
        {
            UserID = userId;
            UserIP = userIp;
            ActionID = actionId;
            TargetAID = targetAID;
            TargetBID = targetBID;
        }

        public int UserID { get; set; }
        public string UserIP { get; set; }
        public TPVaultLog.TPVaultLogActionID ActionID { get; set; }
        public int? TargetAID { get; set; }
        public int? TargetBID { get; set; }
    }
}
