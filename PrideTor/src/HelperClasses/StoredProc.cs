/*
 * Wraps one stored-procedure SqlCommand: callers add parameters, then run it. Every Execute method
 * first attaches its connection to the same command. The connection-string overloads open and
 * dispose their own connection, while the SqlConnection overloads leave the connection to the
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PrideTor.HelperClasses
{
    public class StoredProc
    {
        SqlCommand _cmd;

        /// <summary>
        /// Holds the command's own collection, so parameters added through this field or
        /// AddParameter go straight onto the command.
        /// </summary>
        public SqlParameterCollection Parameters;

        public StoredProc(string procName)
        {
            _cmd = new SqlCommand(procName);
            _cmd.CommandType = CommandType.StoredProcedure;

            Parameters = _cmd.Parameters;
        }

        public SqlParameter AddParameter(string parameterName, Object value)
        {
            return this.Parameters.AddWithValue(parameterName, value);
        }

        public object ExecuteScalar(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                _cmd.Connection = conn;

                conn.Open();
                return _cmd.ExecuteScalar();
            }
        }

        public async Task<object> ExecuteScalarAsync(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                _cmd.Connection = conn;

                await conn.OpenAsync();
                return await _cmd.ExecuteScalarAsync();
            }
        }

        public int ExecuteNonQuery(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                _cmd.Connection = conn;

                conn.Open();
                return _cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Does not open conn, so the caller must pass a connection that is already open and close
        /// it afterwards.
        /// </summary>
        public int ExecuteNonQuery(SqlConnection conn)
        {
            _cmd.Connection = conn;
            return _cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Opens conn itself, so it must arrive closed; the caller owns both the returned reader
        /// and the connection.
        /// </summary>
        public SqlDataReader ExecuteReader(SqlConnection conn)
        {
            _cmd.Connection = conn;
            conn.Open();
            return _cmd.ExecuteReader();
        }

    }
}
