/*
 * Stores and fetches a user's journal entries through stored procedures called with Dapper. Each
 * method opens and disposes its own connection from DBHelper.GetSqlConnection, so calls share no
 * state and can run in any order. Most operations pass the user id alongside the entry id. Both
 * single-entry readers and all three list readers build objects through FromDataReader, while the
 * two counts come back as scalars. Insert, Update, Delete, GetEntry and GetAllByUserID each have
 * an async twin that calls the same procedure.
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
    public class TPJournalEntry
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public string Message { get; set; }
        public DateTime CreatedWhen { get; set; }
        public bool Deleted { get; set; }
        public int AttachmentCount { get; set; }

        /// <summary>
        /// Returns the first column of the first row the procedure selects, as an int. CaseID is
        /// sent here even though FromDataReader never reads it back.
        /// </summary>
        public static int Insert(int nUserID, int nCaseID, string nMessage)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Insert";
                var parms = new
                {
                    UserID = nUserID,
                    CaseID = nCaseID,
                    Message = nMessage
                };
                return conn.ExecuteScalar<int>(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        public static async Task<int> InsertAsync(int nUserID, int nCaseID, string nMessage)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Insert";
                var parms = new
                {
                    UserID = nUserID,
                    CaseID = nCaseID,
                    Message = nMessage
                };
                return await conn.ExecuteScalarAsync<int>(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Takes the user id first and the item id second, which is the reverse of Delete and
        /// GetEntry. Because both are ints, a call with them swapped compiles and sends the wrong
        /// ids.
        /// </summary>
        public static void Update(int nUserID, int nItemID, string nMessage)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Update";
                var parms = new
                {
                    ItemID = nItemID,
                    UserID = nUserID,
                    Message = nMessage
                };
                conn.Execute(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Same argument order as Update (user, then item) and the same procedure, awaited.
        /// </summary>
        public static async Task UpdateAsync(int nUserID, int nItemID, string nMessage)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Update";
                var parms = new
                {
                    ItemID = nItemID,
                    UserID = nUserID,
                    Message = nMessage
                };
                await conn.ExecuteAsync(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Here the item id comes first, and the user id is passed with it to the procedure.
        /// </summary>
        public static void Delete(int nItemID, int nUserID)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Delete";
                var parms = new
                {
                    ItemID = nItemID,
                    UserID = nUserID
                };
                conn.Execute(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        public static async Task DeleteAsync(int nItemID, int nUserID)
        {
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Delete";
                var parms = new
                {
                    ItemID = nItemID,
                    UserID = nUserID
                };
                await conn.ExecuteAsync(sp, parms, null, null, CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Only the first row is read. With no row this returns a blank instance whose ItemID is 0
        /// rather than null, so callers can spot a miss by ItemID being 0.
        /// </summary>
        public static TPJournalEntry GetEntry(int itemID, int userID)
        {
            TPJournalEntry journalEntry = new TPJournalEntry();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Get";
                var parms = new
                {
                    ItemID = itemID,
                    UserID = userID
                };
                using (var dr = conn.ExecuteReader(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    if (dr.Read())
                    {
                        journalEntry = FromDataReader(dr);
                    }
                }
            }
            return journalEntry;
        }

        /// <summary>
        /// Same lookup as GetEntry. The reader is awaited, but its rows are still read with the
        /// synchronous Read.
        /// </summary>
        public static async Task<TPJournalEntry> GetEntryAsync(int itemID, int userID)
        {
            TPJournalEntry journalEntry = new TPJournalEntry();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_Get";
                var parms = new
                {
                    ItemID = itemID,
                    UserID = userID
                };
                using (var dr = await conn.ExecuteReaderAsync(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    if (dr.Read())
                    {
                        journalEntry = FromDataReader(dr);
                    }
                }
            }
            return journalEntry;
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows. Entries appear in whatever
        /// order the procedure returns them.
        /// </summary>
        public static List<TPJournalEntry> GetAllByUserID(int userID)
        {
            List<TPJournalEntry> journalItems = new List<TPJournalEntry>();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_GetAllByUserID";
                var parms = new
                {
                    UserID = userID
                };
                using (var dr = conn.ExecuteReader(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        journalItems.Add(FromDataReader(dr));
                    }
                }
            }
            return journalItems;
        }

        public static List<TPJournalEntry> GetAllByUserIDWithSearchTerm(int userID, string searchTerm)
        {
            // Wraps the term in % wildcards, so "dog" becomes "%dog%". A null term becomes "%%",
            // and any % or _ already in the term passes through unescaped.
            searchTerm = "%" + searchTerm + "%";
            List<TPJournalEntry> journalItems = new List<TPJournalEntry>();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_GetAllByUserIDWithSearchTerm";
                var parms = new
                {
                    UserID = userID,
                    SearchTerm = searchTerm
                };
                using (var dr = conn.ExecuteReader(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        journalItems.Add(FromDataReader(dr));
                    }
                }
            }
            return journalItems;
        }

        /// <summary>
        /// Same procedure and empty-list behaviour as GetAllByUserID. Rows are read synchronously
        /// after the awaited reader call.
        /// </summary>
        public static async Task<List<TPJournalEntry>> GetAllByUserIDAsync(int userID)
        {
            List<TPJournalEntry> journalItems = new List<TPJournalEntry>();
            using (var conn = DBHelper.GetSqlConnection())
            {
                string sp = "dbo.usp_TPJournalEntry_GetAllByUserID";
                var parms = new
                {
                    UserID = userID
                };
                using (var dr = await conn.ExecuteReaderAsync(sp, parms, null, null, CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        journalItems.Add(FromDataReader(dr));
                    }
                }
            }
            return journalItems;
        }

        /// <summary>
        /// The count is whatever the procedure selects first, converted to int. The initial 0 in
        /// nCount is always replaced by the call's result.
        /// </summary>
        public static int GetCount(int nUserID)
        {
            int nCount = 0;
            using (var conn = DBHelper.GetSqlConnection())
            {
                var parms = new
                {
                    UserID = nUserID
                };
                nCount = conn.ExecuteScalar<int>("dbo.usp_TPJournalEntry_GetCountForUser", parms, null, null, CommandType.StoredProcedure);
            }
            return nCount;
        }

        /// <summary>
        /// itemID is sent as the JournalEntryID parameter. This is a separate query from the
        /// AttachmentCount column that FromDataReader reads with each entry.
        /// </summary>
        public static int GetAttachmentCount(int itemID)
        {
            int nCount = 0;
            using (var conn = DBHelper.GetSqlConnection())
            {
                var parms = new
                {
                    JournalEntryID = itemID
                };
                nCount = conn.ExecuteScalar<int>("dbo.usp_TPJournalEntry_GetAttachmentCount", parms, null, null, CommandType.StoredProcedure);
            }
            return nCount;
        }

        /// <summary>
        /// Unboxing needs exact types. AttachmentCount must arrive as a byte (SQL tinyint), so a
        /// count of 3 stored as an int column would throw InvalidCastException, and the value can't
        /// exceed 255. CaseID is not read and stays 0, and a DBNull Message becomes an empty
        /// string.
        /// </summary>
        public static TPJournalEntry FromDataReader(IDataReader dr)
        {
            TPJournalEntry journalEntry = new TPJournalEntry();
            journalEntry.ItemID = (int)dr["ItemID"];
            journalEntry.UserID = (int)dr["UserID"];
            journalEntry.Message = dr["Message"].ToString();
            journalEntry.CreatedWhen = (DateTime)dr["CreatedWhen"];
            journalEntry.Deleted = (bool)dr["Deleted"];
            journalEntry.AttachmentCount = (byte)dr["AttachmentCount"];
            return journalEntry;
        }
    }
}
