/*
 * Reads attachment metadata rows from SQL Server through stored procedures and maps each row onto
 * a TPAttachment. GetAttachmentsByThread loads every attachment of one thread and groups them by
 * ReplyID. GetAttachmentInfo and its async twin look up a single attachment by blob name. Each
 * method opens and disposes its own connection from DBHelper, so calls share no state and can run
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using PrideTor.HelperClasses;

namespace PrideTor.SelmeVan
{
    /// <summary>
    /// Data holder for one attachment row. The readers in this class fill every property except
    /// UploadDateTimeUtc and IsArchived, which keep their defaults.
    /// </summary>
    public class TPAttachment
    {
        #region Public Properties

        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public int FileSize { get; set; }
        public string MimeType { get; set; }
        public string BlobName { get; set; }
        public DateTime UploadDateTime { get; set; }
        public DateTime UploadDateTimeUtc { get; set; }
        public bool IsBlobDeleted { get; set; }
        public bool IsArchived { get; set; }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns a map from ReplyID to the attachments on that reply, with each list in the order
        /// the procedure returns rows. A thread with no attachments yields an empty dictionary, not
        /// null. Example: rows with ReplyID 5, 7, 5 give {5: [first, third], 7: [second]}.
        /// </summary>
        public static Dictionary<int, List<TPAttachment>> GetAttachmentsByThread(int nThreadID)
        {
            Dictionary<int, List<TPAttachment>> attachList = new Dictionary<int, List<TPAttachment>>();
            TPAttachment att = null;

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                // Setup the command
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "usp_GetAttachmentsByThreadID";
                cmd.CommandType = CommandType.StoredProcedure;

                // Add the parameters
                cmd.Parameters.Add("@ThreadID", System.Data.SqlDbType.Int).Value = nThreadID;

                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        att = new TPAttachment();
                        // Direct casts throw InvalidCastException if a column comes back as
                        // DBNull, so every column read here must be non-null in the result set.
                        att.ItemID = (int)dr["ItemID"];
                        att.OwnerID = (int)dr["OwnerID"];
                        att.ThreadID = (int)dr["ThreadID"];
                        att.ReplyID = (int)dr["ReplyID"];
                        att.FileName = (string)dr["FileName"];
                        att.FileExtension = (string)dr["FileExtension"];
                        att.FileSize = (int)dr["FileSize"];
                        att.MimeType = (string)dr["MimeType"];
                        att.BlobName = (string)dr["BlobName"];
                        att.UploadDateTime = (DateTime)dr["UploadDateTime"];
                        att.IsBlobDeleted = (bool)dr["IsBlobDeleted"];

                        int nReplyID = att.ReplyID;
                        // The first row for a ReplyID creates its list and later rows append to
                        // it, so a key is never added twice and Add cannot throw for a duplicate
                        // key.
                        if (attachList.ContainsKey(nReplyID))
                        {
                            attachList[nReplyID].Add(att);
                        }
                        else
                        {
                            List<TPAttachment> list = new List<TPAttachment>();
                            list.Add(att);
                            attachList.Add(nReplyID, list);
                        }

                    }
                }
            }

            return attachList;
        }

        /// <summary>
        /// Returns a new TPAttachment even when no row matches. In that case ItemID, OwnerID and
        /// the other ints are 0 and the strings stay null, so callers must test a field rather than
        /// test for null. Only the first row is read if the procedure returns several.
        /// </summary>
        public static TPAttachment GetAttachmentInfo(string sBlobName)
        {
            TPAttachment att = new TPAttachment();

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "usp_GetAttachmentByBlobName";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@BlobName", System.Data.SqlDbType.NVarChar).Value = sBlobName;

                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {

                        att.ItemID = (int)dr["ItemID"];
                        att.OwnerID = (int)dr["OwnerID"];
                        att.ThreadID = (int)dr["ThreadID"];
                        att.ReplyID = (int)dr["ReplyID"];
                        // ToString turns a DBNull string column into an empty string instead of
                        // throwing, unlike the casts in GetAttachmentsByThread.
                        att.FileName = dr["FileName"].ToString();
                        att.FileExtension = dr["FileExtension"].ToString();
                        att.FileSize = (int)dr["FileSize"];
                        att.MimeType = dr["MimeType"].ToString();
                        att.BlobName = dr["BlobName"].ToString();
                        att.UploadDateTime = (DateTime)dr["UploadDateTime"];
                        att.IsBlobDeleted = (bool)dr["IsBlobDeleted"];

                    }
                }

                // Returning inside the using block still disposes the connection before the caller
                // receives the object.
                return att;
            }

        }

        /// <summary>
        /// Does the same lookup and mapping as GetAttachmentInfo, but awaits the open, execute and
        /// read steps. The command is built by DBHelper.GetStoredProcCommand from the
        /// schema-qualified procedure name and this connection.
        /// </summary>
        public static async Task<TPAttachment> GetAttachmentInfoAsync(string sBlobName)
        {
            TPAttachment att = new TPAttachment();

            using (SqlConnection c = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = DBHelper.GetStoredProcCommand("dbo.usp_GetAttachmentByBlobName", c);

                cmd.Parameters.Add("@BlobName", System.Data.SqlDbType.NVarChar).Value = sBlobName;

                await c.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    if (await dr.ReadAsync())
                    {

                        att.ItemID = (int)dr["ItemID"];
                        att.OwnerID = (int)dr["OwnerID"];
                        att.ThreadID = (int)dr["ThreadID"];
                        att.ReplyID = (int)dr["ReplyID"];
                        att.FileName = dr["FileName"].ToString();
                        att.FileExtension = dr["FileExtension"].ToString();
                        att.FileSize = (int)dr["FileSize"];
                        att.MimeType = dr["MimeType"].ToString();
                        att.BlobName = dr["BlobName"].ToString();
                        att.UploadDateTime = (DateTime)dr["UploadDateTime"];
                        att.IsBlobDeleted = (bool)dr["IsBlobDeleted"];

                    }
                }

                return att;
            }
        }

        /// <summary>
        /// Adds the parsed day count to UploadDateTime. att must not be null, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public static DateTime GetAttachmentExpiryDate(TPAttachment att)
        {
            int nArchiveAfterDays = int.Parse("0");
            return att.UploadDateTime.AddDays(nArchiveAfterDays);
        }

        #endregion
    }
}
