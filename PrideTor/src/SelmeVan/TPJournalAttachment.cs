/*
 * Maps journal attachment rows to and from SQL Server by calling stored procedures through Dapper.
 * Each static method opens its own connection from DBHelper.GetSqlConnection inside a using block,
 * so calls share no state and each connection is disposed when its method returns. Writes pass an
 * anonymous object whose property names become the procedure's parameter names. Both Get variants
 * and both GetByJournalEntryID variants build instances through FromDataReader. Every synchronous
 * method has an async twin that calls the same procedure, and the object-taking Insert overloads
 * forward to the field-taking ones.
 */
using Dapper;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using PrideTor.HelperClasses;
using System.Threading.Tasks;

namespace PrideTor.SelmeVan
{
    public class TPJournalAttachment
    {
        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public int JournalEntryID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public string MimeType { get; set; }
        public string BlobName { get; set; }
        public DateTime UploadDateTime { get; set; }
        public DateTime DisplayUploadDateTime { get; set; }
        public int FileSize { get; set; }


        /// <summary>
        /// Returns the first column of the first row the insert procedure selects, as an int, and
        /// sends all eight values as named parameters.
        /// </summary>
        public static int Insert(int ownerID, int journalEntryID, string fileName, string fileExtension, string mimeType, string blobName, DateTime uploadDateTime, int fileSize)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Insert";
                // Dapper binds these properties to procedure parameters by name, so renaming one
                // here breaks the call even though it still compiles.
                var parms = new
                {
                    OwnerID = ownerID,
                    JournalEntryID = journalEntryID,
                    FileName = fileName,
                    FileExtension = fileExtension,
                    MimeType = mimeType,
                    BlobName = blobName,
                    UploadDateTime = uploadDateTime,
                    FileSize = fileSize
                };
                return conn.ExecuteScalar<int>(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Uses the same procedure and parameters as Insert. The using block disposes the
        /// connection only after the awaited call completes.
        /// </summary>
        public static async Task<int> InsertAsync(int ownerID, int journalEntryID, string fileName, string fileExtension, string mimeType, string blobName, DateTime uploadDateTime, int fileSize)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Insert";
                var parms = new
                {
                    OwnerID = ownerID,
                    JournalEntryID = journalEntryID,
                    FileName = fileName,
                    FileExtension = fileExtension,
                    MimeType = mimeType,
                    BlobName = blobName,
                    UploadDateTime = uploadDateTime,
                    FileSize = fileSize
                };
                return await conn.ExecuteScalarAsync<int>(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Sends both the attachment id and its journal entry id to the procedure. Both are
        /// positional ints, so a call with the two swapped still compiles.
        /// </summary>
        public static void Delete(int itemID, int journalEntryID)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Delete";
                var parms = new
                {
                    ItemID = itemID,
                    JournalEntryID = journalEntryID
                };
                conn.Execute(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        public static async Task DeleteAsync(int itemID, int journalEntryID)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Delete";
                var parms = new
                {
                    ItemID = itemID,
                    JournalEntryID = journalEntryID
                };
                await conn.ExecuteAsync(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// With no row this returns a blank instance (ItemID 0, strings null) rather than null.
        /// Because each row overwrites the last inside the loop, the final row wins when several
        /// come back.
        /// </summary>
        public static TPJournalAttachment Get(int itemID)
        {
            TPJournalAttachment attachment = new TPJournalAttachment();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Get";
                var parms = new
                {
                    ItemID = itemID
                };
                using (var dr = conn.ExecuteReader(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        attachment = FromDataReader(dr);
                    }
                }
            }
            return attachment;
        }

        /// <summary>
        /// The reader is obtained asynchronously, but its rows are then read with the synchronous
        /// Read. The no-row and many-row behaviour matches Get.
        /// </summary>
        public static async Task<TPJournalAttachment> GetAsync(int itemID)
        {
            TPJournalAttachment attachment = new TPJournalAttachment();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_Get";
                var parms = new
                {
                    ItemID = itemID
                };
                using (var dr = await conn.ExecuteReaderAsync(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        attachment = FromDataReader(dr);
                    }
                }
            }
            return attachment;
        }

        /// <summary>
        /// Builds one instance per returned row, in the order the procedure returns them. An entry
        /// with no attachments yields an empty list, not null.
        /// </summary>
        public static List<TPJournalAttachment> GetByJournalEntryID(int journalEntryID)
        {
            List<TPJournalAttachment> attachments = new List<TPJournalAttachment>();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_GetByJournalEntryID";
                var parms = new
                {
                    JournalEntryID = journalEntryID
                };
                using (var dr = conn.ExecuteReader(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        attachments.Add(FromDataReader(dr));
                    }
                }
            }
            return attachments;
        }

        public static async Task<List<TPJournalAttachment>> GetByJournalEntryIDAsync(int journalEntryID)
        {
            List<TPJournalAttachment> attachments = new List<TPJournalAttachment>();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalAttachment_GetByJournalEntryID";
                var parms = new
                {
                    JournalEntryID = journalEntryID
                };
                using (var dr = await conn.ExecuteReaderAsync(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        attachments.Add(FromDataReader(dr));
                    }
                }
            }
            return attachments;
        }

        /// <summary>
        /// Each unboxing cast throws InvalidCastException if its column is DBNull or of another
        /// type. A DBNull string column becomes an empty string through ToString. FileSize and
        /// DisplayUploadDateTime are not read, so they keep 0 and DateTime.MinValue.
        /// </summary>
        public static TPJournalAttachment FromDataReader(IDataReader dr)
        {
            TPJournalAttachment a = new TPJournalAttachment();
            a.ItemID = (int)dr["ItemID"];
            a.OwnerID = (int)dr["OwnerID"];
            a.JournalEntryID = (int)dr["JournalEntryID"];
            a.FileName = dr["FileName"].ToString();
            a.FileExtension = dr["FileExtension"].ToString();
            a.MimeType = dr["MimeType"].ToString();
            a.BlobName = dr["BlobName"].ToString();
            a.UploadDateTime = (DateTime)dr["UploadDateTime"];
            return a;
        }

        /// <summary>
        /// Forwards the object's fields. ItemID and DisplayUploadDateTime are not sent, and
        /// FileSize is sent as it stands, so an instance built by FromDataReader would send 0.
        /// </summary>
        public static int Insert(TPJournalAttachment att)
        {
            return Insert(att.OwnerID, att.JournalEntryID, att.FileName, att.FileExtension, att.MimeType, att.BlobName, att.UploadDateTime, att.FileSize);
        }

        public static async Task<int> InsertAsync(TPJournalAttachment att)
        {
            return await InsertAsync(att.OwnerID, att.JournalEntryID, att.FileName, att.FileExtension, att.MimeType, att.BlobName, att.UploadDateTime, att.FileSize);
        }
    }
}
