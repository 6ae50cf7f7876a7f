#region Usings
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
#endregion

namespace PrideTor.HelperClasses
{
    #region DBHelper

    /// <summary>
    /// Static helpers that open a fresh SqlConnection per call and shape parameters for stored
    /// procedures and table-valued types.
    /// </summary>
    public static class DBHelper
    {
        #region Public Properties

        /// <summary>
        /// Every connection made through GetSqlConnection uses this string, so changing it moves
        /// all callers at once.
        /// </summary>
        public static string CMSConnectionString { get { return "Data Source=<server>;Initial Catalog=<database>;User Id=<user>;Password=<password>"; } }

        #endregion

        #region Connections

        /// <summary>
        /// The connection comes back closed and undisposed; the caller must open it and wrap it in
        /// a using block.
        /// </summary>
        public static SqlConnection GetSqlConnection()
        {
            return new SqlConnection(CMSConnectionString);
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Column values read from ADO.NET arrive as DBNull.Value rather than null for SQL NULL, so
        /// both must be checked.
        /// </summary>
        public static bool IsNullOrDBNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        #endregion

        #region Utility

        /// <summary>
        /// The command is bound to the given connection but does not open it.
        /// </summary>
        public static SqlCommand GetStoredProcCommand(string cmdText, SqlConnection conn)
        {
            return new SqlCommand(cmdText, conn) { CommandType = CommandType.StoredProcedure };
        }

        /// <summary>
        /// Return a single field list data table. Used generally for parameters passed to stored procedures.
        /// </summary>
        /// <param name="sValues">Values to add</param>
        /// <returns>DataTable</returns>
        public static DataTable BuildBigIntTable(string sValues = "")
        {
            // create single column table
            var dt = new DataTable();
            // The column name and long type must match the dbo.BigIntList table type that
            // GetBigIntListParameter names.
            dt.Columns.Add("ItemID", typeof(long));

            // add new rows to table from comma delimited string of values
            if (sValues.Length > 0)
            {
                // An empty string yields an empty table, but any blank or non-numeric piece, such
                // as the trailing item in "1,2,", makes Int64.Parse throw FormatException.
                foreach (string sID in sValues.Split(','))
                {
                    // Spaces around a value are accepted by Int64.Parse, so "1, 2" gives rows 1
                    // and 2.
                    dt.Rows.Add(Int64.Parse(sID));
                }
            }
            return dt;
        }

        /// <summary>
        /// Create single colummn table of long values
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static DataTable BuildBigIntTable(IEnumerable<long> values)
        {
            // create single column table
            var dt = new DataTable();
            // Same single ItemID column as the string overload, so both feed dbo.BigIntList alike.
            dt.Columns.Add("ItemID", typeof(long));

            // add new rows to table from the values
            foreach(long nValue in values)
            {
                // Rows keep the order and duplicates of the input; a null sequence throws before
                // any row is added.
                dt.Rows.Add(nValue);
            }

            return dt;
        }

        /// <summary>
        /// Create single colummn table of strings
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static DataTable BuildStringListTable(List<string> items)
        {
            // create single column table
            var dt = new DataTable();
            // The column must line up with the dbo.StringList table type used by
            // GetStringListParameter.
            dt.Columns.Add("Item", typeof(string));

            // add new rows to table from the items
            foreach (var item in items)
            {
                // Null items become rows holding DBNull, which the procedure sees as NULL.
                dt.Rows.Add(item);
            }

            return dt;
        }
        #endregion

        #region Output Parameters

        /// <summary>
        /// Returns a new SqlParameter set to direction Output with a SqlDbType of Int
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static SqlParameter GetIntOutputParameter(string parameterName)
        {
            // Read the value only after the command has run; until then it is unset.
            return new SqlParameter(parameterName, SqlDbType.Int, 4) { Direction = ParameterDirection.Output };
        }

        /// <summary>
        /// Returns a new SqlParameter set to direction Output with a SqlDbType of BigInt
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static SqlParameter GetBigIntOutputParameter(string parameterName)
        {
            // Size 8 matches BigInt's width, so the returned value converts to long.
            return new SqlParameter(parameterName, SqlDbType.BigInt, 8) { Direction = ParameterDirection.Output };
        }

        /// <summary>
        /// Returns a new SqlParameter set to direction Output with a SqlDbType of Bit
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static SqlParameter GetBitOutputParameter(string parameterName)
        {
            // The value comes back as a bool, or DBNull if the procedure never sets it.
            return new SqlParameter(parameterName, SqlDbType.Bit, 1) { Direction = ParameterDirection.Output };
        }

        #endregion

        #region Input Parameters

        /// <summary>
        /// Create a default paramter type for BigIntList.
        /// </summary>
        /// <param name="parameterName">Sql parameter name</param>
        /// <param name="dt">Data table with the value list</param>
        /// <returns></returns>
        public static SqlParameter GetBigIntListParameter(string parameterName, DataTable dt)
        {
            // The table is passed as a structured parameter, so its columns must match
            // dbo.BigIntList in order and type.
            return new SqlParameter(parameterName, SqlDbType.Structured) { TypeName = "dbo.BigIntList", Value = dt };
        }

        public static SqlParameter GetBigIntListParameter(string parameterName, IEnumerable<long> values)
        {
            return GetBigIntListParameter(parameterName, BuildBigIntTable(values));
        }

        /// <summary>
        /// A long array satisfies IEnumerable&lt;long&gt;, so this goes through the same table
        /// builder as the sequence overload.
        /// </summary>
        public static SqlParameter GetBigIntListParameter(string parameterName, long[] arrValues)
        {
            return GetBigIntListParameter(parameterName, BuildBigIntTable(arrValues));
        }

        /// <summary>
        /// With the default empty string the procedure gets an empty table, not NULL.
        /// </summary>
        public static SqlParameter GetBigIntListParameter(string parameterName, string sValues = "")
        {
            return GetBigIntListParameter(parameterName, BuildBigIntTable(sValues));
        }

        public static SqlParameter GetStringListParameter(string parameterName, List<string> items)
        {
            // The table type must exist in the target database or the call fails when the command
            // runs.
            return new SqlParameter(parameterName, SqlDbType.Structured) { TypeName = "dbo.StringList", Value = BuildStringListTable(items) };
        }

        #endregion
        
        #region ExecuteScalar

        /// <summary>
        /// Executes a store procedure that returns an object with no parameters
        /// </summary>
        /// <param name="connectionString">Connection string for the executing procedure's database</param>
        /// <param name="storedProcName">Name of the stored procedure</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connectionString, string storedProcName)
        {
            // The catch only rethrows, so exceptions reach the caller with their stack intact
            // while the using block still closes the connection.
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = GetStoredProcCommand(storedProcName, conn);
                    conn.Open();
                    // Returns null when there are no rows, and DBNull.Value when the first column
                    // of the first row is NULL; check with IsNullOrDBNull.
                    return cmd.ExecuteScalar();
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a store procedure that returns an object with one string parameter
        /// </summary>
        /// <param name="connString">Connection string for the executing procedure's database</param>
        /// <param name="storedProcName">Name of the stored procedure</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connString, string storedProcName, string paramName, string paramValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    SqlCommand cmd = GetStoredProcCommand(storedProcName, conn);
                    // The value is sent as NVarChar with a size inferred from the string, so the
                    // procedure's parameter must accept Unicode text.
                    cmd.Parameters.Add(paramName, SqlDbType.NVarChar).Value = paramValue;
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a store procedure that returns an object with one integer parameter
        /// </summary>
        /// <param name="connString">Connection string for the executing procedure's database</param>
        /// <param name="storedProcName">Name of the stored procedure</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connString, string storedProcName, string paramName, int paramValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    SqlCommand cmd = GetStoredProcCommand(storedProcName, conn);
                    // The parameter name must match the procedure's declared name, including the @
                    // if it has one.
                    cmd.Parameters.Add(paramName, SqlDbType.Int).Value = paramValue;
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a sql string that returns an object with one integer parameter
        /// </summary>
        /// <param name="connString">Connection string for the executing statement's database</param>
        /// <param name="sql">Sql text to execute</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static object ExecuteSqlScalar(string connString, string sql, string paramName, int paramValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    // Runs text rather than a procedure; the value travels as a parameter, so only
                    // the sql text itself is inlined.
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    cmd.Parameters.Add(paramName, SqlDbType.Int).Value = paramValue;
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a sql string that returns an object with one datetime parameter
        /// </summary>
        /// <param name="connString">Connection string for the executing statement's database</param>
        /// <param name="sql">Sql text to execute</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static object ExecuteSqlScalar(string connString, string sql, string paramName, DateTime paramValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    // DateTime2 keeps full DateTime precision and range, so dates before 1753 are
                    // accepted.
                    cmd.Parameters.Add(paramName, SqlDbType.DateTime2).Value = paramValue;
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a store procedure that returns an object with two long parameters
        /// </summary>
        /// <param name="connString">Connection string for the executing procedure's database</param>
        /// <param name="procName">Name of the stored procedure</param>
        /// <param name="parmName1">Input paramater name</param>
        /// <param name="parmValue1">Input paramater value</param>
        /// <param name="parmName2">Input paramater name</param>
        /// <param name="parmValue2">Input paramater value</param>
        /// <returns></returns>
        public static object ExecuteScalar(string connString, string procName, string parmName1, long parmValue1, string parmName2, long parmValue2)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    // Both values go as BigInt in the order given, but SQL Server binds them by
                    // name.
                    SqlCommand cmd = GetStoredProcCommand(procName, conn);
                    cmd.Parameters.Add(parmName1, SqlDbType.BigInt).Value = parmValue1;
                    cmd.Parameters.Add(parmName2, SqlDbType.BigInt).Value = parmValue2;
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region ExectuteNonQuery

        /// <summary>
        /// Executes a store procedure with one integer input paramater and returns the updated record count.
        /// </summary>
        /// <param name="connString">Connection string for the executing procedure's database</param>
        /// <param name="storedProcName">Name of the stored procedure</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string connString, string storedProcName, string paramName, int paramValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    SqlCommand cmd = GetStoredProcCommand(storedProcName, conn);
                    cmd.Parameters.Add(paramName, SqlDbType.Int).Value = paramValue;
                    conn.Open();
                    // The count reflects SET NOCOUNT in the procedure and can be -1 when counting
                    // is off.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a store procedure with one long input paramater and returns the updated record count.
        /// </summary>
        /// <param name="connString">Connection string for the executing procedure's database</param>
        /// <param name="storedProcName">Name of the stored procedure</param>
        /// <param name="paramName">Input paramater name</param>
        /// <param name="paramValue">Input paramater value</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string connString, string storedProcName, string paramName, long paramValue)
        {
            int nResult = 0;
            try
            {
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    // The helper opens this new connection itself, and the using block here
                    // disposes it.
                    nResult = ExecuteNonQueryWithConnection(storedProcName, paramName, paramValue, conn);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return nResult;
        }

        /// <summary>
        /// The connection must arrive closed, since the method calls Open on it; an already open
        /// one throws InvalidOperationException. It is not closed afterwards, so the caller must
        /// dispose it.
        /// </summary>
        public static int ExecuteNonQueryWithConnection(string storedProcName, string paramName, long paramValue, SqlConnection conn)
        {
            int nResult = 0;

            try
            {
                using (SqlCommand cmd = GetStoredProcCommand(storedProcName, conn))
                {
                    cmd.Parameters.Add(paramName, SqlDbType.BigInt).Value = paramValue;
                    conn.Open();
                    nResult = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return nResult;
        }

        #endregion
    }
    #endregion
}
