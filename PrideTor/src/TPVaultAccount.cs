/*
 * Reads and updates a user's vault account and storage quota in SQL Server through stored
 * procedures. Most calls go through Dapper with an anonymous parameter object and return a scalar,
 * a mapped row or nothing. The two GetByUserID variants instead build a raw SqlCommand, read one
 * row and hand it to FromDataReader. Each method takes its own connection from DBHelper and
 * disposes it in a using block, so calls share no connection or state. The sync and async pairs
 * call the same procedures and return the same values.
 */
using System;
using System.Threading.Tasks;
using Dapper;
using System.Data.SqlClient;
using Newtonsoft.Json;
using PrideTor.HelperClasses;

namespace PrideTor
{
    public class TPVaultAccount
    {
        /// <summary>
        /// JsonProperty lets Json.NET set these private setters during deserialization, so an
        /// account that is serialized and read back keeps its values.
        /// </summary>
        [JsonProperty]
        public int ItemID { get; private set; }
        [JsonProperty]
        public int UserID { get; private set; }
        [JsonProperty]
        public int QuotaID { get; private set; }
        [JsonProperty]
        public long QuotaBytesUsed { get; private set; }
        [JsonProperty]
        public long QuotaBytesUsedByTrash { get; private set; }

        /// <summary>
        /// Returns the first column of the procedure's first row, converted to int by
        /// ExecuteScalarAsync.
        /// </summary>
        public static async Task<int> InsertAsync(int userID, int quotaID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var p = new
                {
                    UserID = userID,
                    QuotaID = quotaID
                };

                return await conn.ExecuteScalarAsync<int>("dbo.usp_TPVaultAccount_Insert", p, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static async Task<TPVaultQuotaInfo> GetQuotaInfoForUserAsync(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var p = new
                {
                    UserID = userID
                };

                // QueryFirstAsync throws when no row comes back; columns map onto TPVaultQuotaInfo
                // properties by name.
                return await conn.QueryFirstAsync<TPVaultQuotaInfo>("dbo.usp_TPVaultAccount_GetQuotaInfo", p, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static TPVaultAccount GetByUserID(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = DBHelper.GetStoredProcCommand("dbo.usp_TPVaultAccount_GetByUserID", conn);
                cmd.Parameters.Add("@UserID", System.Data.SqlDbType.Int).Value = userID;

                // ExecuteReader needs an open connection; Dapper calls open a closed connection on
                // their own, so only these reader paths call Open.
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    // The result of Read is not checked: when there is no row, the column reads in
                    // FromDataReader throw instead of returning null.
                    dr.Read();
                    return FromDataReader(dr);
                }
            }
        }

        public static async Task<TPVaultAccount> GetByUserIDAsync(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = DBHelper.GetStoredProcCommand("dbo.usp_TPVaultAccount_GetByUserID", conn);
                cmd.Parameters.Add("@UserID", System.Data.SqlDbType.Int).Value = userID;

                await conn.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    await dr.ReadAsync();
                    return FromDataReader(dr);
                }
            }
        }

        public static long GetFreeSpace(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var p = new
                {
                    UserID = userID
                };

                // Dapper turns a NULL or missing scalar into 0 here rather than throwing.
                return conn.ExecuteScalar<long>("dbo.usp_TPVaultAccount_GetFreeSpace", p, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static async Task<long> GetFreeSpaceAsync(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var p = new
                {
                    UserID = userID
                };

                return await conn.ExecuteScalarAsync<long>("dbo.usp_TPVaultAccount_GetFreeSpace", p, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static async Task RecalculateQuotaBytesUsedAsync(int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var p = new
                {
                    UserID = userID
                };

                // Runs the recalculation procedure for one user and discards any rows or count it
                // produces.
                await conn.ExecuteAsync("dbo.usp_TPVAultAccount_RecalculateQuotaBytesUsed", p, commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static long GetQuotaBytesUsedSum()
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                // No parameters are passed, so this call does not scope the result to any user.
                return conn.ExecuteScalar<long>("dbo.usp_TPVaultAccount_GetQuotaBytesUsedSum", commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public static async Task<long> GetQuotaBytesUsedSumAsync()
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                return await conn.ExecuteScalarAsync<long>("dbo.usp_TPVaultAccount_GetQuotaBytesUsedSum", commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Direct casts mean a NULL in any column throws InvalidCastException. The two byte counts
        /// must come back as bigint, because unboxing to long needs an exact type match.
        /// </summary>
        private static TPVaultAccount FromDataReader(SqlDataReader dr)
        {
            return new TPVaultAccount
            {
                ItemID = (int)dr["ItemID"],
                UserID = (int)dr["UserID"],
                QuotaID = (int)dr["QuotaID"],
                QuotaBytesUsed = (long)dr["QuotaBytesUsed"],
                QuotaBytesUsedByTrash = (long)dr["QuotaBytesUsedByTrash"]
            };
        }
    }
}
