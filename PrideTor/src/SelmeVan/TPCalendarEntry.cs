/*
 * Stores and loads calendar entries for a case through SQL Server stored procedures, using Dapper
 * to bind anonymous-object arguments as parameters. Many operations come in a synchronous and an
 * async form that call the same procedure with the same arguments, so a change to one must be
 * mirrored in the other. Every method opens and disposes its own connection from DBHelper, so
 * calls share no state and need no particular order. Every read that returns entries passes each
 * row through FromDataReader, the one place where columns are mapped onto properties.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PrideTor.HelperClasses;

namespace PrideTor.SelmeVan
{
    /// <summary>
    /// Holds one calendar entry. FromDataReader fills the stored columns. DisplayStartTime,
    /// DisplayEndTime, DisplayHour, DisplayLastEdited, DisplayLastViewed and Editable are not set
    /// anywhere in this class and keep their defaults unless assigned elsewhere.
    /// </summary>
    public class TPCalendarEntry
    {

        #region Public Properties

        public int ItemID { get; set; }
        public int CaseID { get; set; }
        public int OwnerID { get; set; }
        public string Subject { get; set; }
        public string Notes { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime DisplayStartTime { get; set; }
        public string DisplayHour { get; set; }

        public DateTime EndTime { get; set; }
        public DateTime DisplayEndTime { get; set; }

        public DateTime CreatedWhen { get; set; }
        /// <summary>
        /// Nullable, like LastViewed and ThreadID, because FromDataReader maps DBNull to null for
        /// these columns.
        /// </summary>
        public DateTime? LastEdited { get; set; }
        public DateTime? DisplayLastEdited { get; set; }
        public DateTime? LastViewed { get; set; }
        public DateTime? DisplayLastViewed { get; set; }

        public bool IsNew { get; set; }
        public bool Deleted { get; set; }
        public bool Editable { get; set; }
        public int? ThreadID { get; set; }
        public Guid UID { get; set; }
        public bool IsMultiDay { get; set; }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Inserts an entry through usp_TPCalendarEntry_Insert and returns the first column of the
        /// first row it selects, converted to int. Dapper returns 0 if the procedure selects
        /// nothing. Each anonymous-object property becomes a parameter of the same name, so
        /// renaming one, such as CaseId, changes which procedure parameter it binds to.
        /// </summary>
        public static int Insert(int nCaseId, int nOwnerId, string nSubject, string nNotes, DateTime nStartTime, DateTime nEndTime, bool bIsMultiDay, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Insert";
                var args = new { CaseId = nCaseId, OwnerID = nOwnerId, Subject = nSubject, Notes = nNotes, StartTime = nStartTime, EndTime = nEndTime, IsMultiDay = bIsMultiDay, ip=ip};
                // Dapper opens the closed connection for the call and closes it afterwards, which
                // is why no Open call appears here.
                return conn.ExecuteScalar<int>(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Takes its values from an existing entry object. Only the fields listed in args are sent,
        /// so ItemID and the other loaded fields are ignored.
        /// </summary>
        public static int Insert(TPCalendarEntry entry, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Insert";
                var args = new { CaseId = entry.CaseID, OwnerID = entry.OwnerID, Subject = entry.Subject, Notes = entry.Notes, StartTime = entry.StartTime, EndTime = entry.EndTime, IsMultiDay = entry.IsMultiDay, ip=ip };
                return conn.ExecuteScalar<int>(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Async form of the ID-based Insert, with the same parameters and the same 0 result when
        /// no row is selected.
        /// </summary>
        public static async Task<int> InsertAsync(int nCaseId, int nOwnerId, string nSubject, string nNotes, DateTime nStartTime, DateTime nEndTime, bool bIsMultiDay, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Insert";
                var args = new { CaseId = nCaseId, OwnerID = nOwnerId, Subject = nSubject, Notes = nNotes, StartTime = nStartTime, EndTime = nEndTime, IsMultiDay = bIsMultiDay, ip=ip };
                // The call is awaited inside the using block, so the connection is disposed only
                // after the procedure completes.
                return await conn.ExecuteScalarAsync<int>(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Argument order here is item, user, case, while Update takes case, user, item. All three
        /// are ints, so swapped positional arguments compile without error.
        /// </summary>
        public static void Delete(int nItemID, int nUserID, int nCaseId, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Delete";
                var args = new { ItemId = nItemID, UserId = nUserID, CaseId = nCaseId, ip=ip };
                conn.Execute(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        public static async Task DeleteAsync(int nItemID, int nUserID, int nCaseId, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Delete";
                var args = new { ItemId = nItemID, UserId = nUserID, CaseId = nCaseId, ip=ip };
                await conn.ExecuteAsync(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// nUserID is sent as the OwnerID parameter. The affected-row count from Execute is
        /// discarded, so a call that matches no row is not reported back to the caller.
        /// </summary>
        public static void Update(int nCaseId, int nUserID, int nItemID, string nSubject, string nNotes, DateTime nStartTime, DateTime nEndTime, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Update";
                var args = new { ItemId = nItemID, OwnerID = nUserID, CaseId = nCaseId, Subject = nSubject, Notes = nNotes, StartTime = nStartTime, EndTime = nEndTime, ip=ip };
                conn.Execute(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Sends the same parameter set as the ID-based Update, reading ItemID, OwnerID and CaseID
        /// from entry instead of from separate arguments.
        /// </summary>
        public static void Update(TPCalendarEntry entry, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Update";
                var args = new { ItemId = entry.ItemID, OwnerID = entry.OwnerID, CaseId = entry.CaseID, Subject = entry.Subject, Notes = entry.Notes, StartTime = entry.StartTime, EndTime = entry.EndTime, ip=ip };
                conn.Execute(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        public static async Task UpdateAsync(int nCaseId, int nUserID, int nItemID, string nSubject, string nNotes, DateTime nStartTime, DateTime nEndTime, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_Update";
                var args = new { ItemId = nItemID, OwnerID = nUserID, CaseId = nCaseId, Subject = nSubject, Notes = nNotes, StartTime = nStartTime, EndTime = nEndTime, ip=ip };
                await conn.ExecuteAsync(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Writes isNew for one item and sends the viewing user's ID and the ip with it. No result
        /// is read back.
        /// </summary>
        public static void UpdateIsNew(int itemID, bool isNew, int viewedByUserID, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_UpdateIsNew";
                var args = new { ItemId = itemID, IsNew = isNew, ViewedByUserId = viewedByUserID, ip=ip };
                conn.Execute(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        public static async Task UpdateIsNewAsync(int itemID, bool isNew, int viewedByUserID, string ip)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_UpdateIsNew";
                var args = new { ItemId = itemID, IsNew = isNew, ViewedByUserId = viewedByUserID, ip=ip };
                await conn.ExecuteAsync(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// The only method here that writes ThreadID. Unlike the other write methods, it takes no
        /// ip argument.
        /// </summary>
        public static void UpdateThreadID(int itemID, int threadID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_UpdateThreadID";
                var args = new { ItemId = itemID, ThreadId = threadID };
                conn.Execute(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Returns every row the date-range procedure yields for the case and user, mapped by
        /// FromDataReader in reader order. No rows give an empty list, not null. How the range
        /// bounds are compared is decided by the procedure.
        /// </summary>
        public static List<TPCalendarEntry> GetEntries(int caseID, int userID, DateTime startTime, DateTime endTime)
        {
            List<TPCalendarEntry> list = new List<TPCalendarEntry>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetForDateRange";
                var args = new { CaseId = caseID, UserId = userID, StartTime = startTime, EndTime = endTime };
                // Dapper's ExecuteReader opens the closed connection itself, and the reader is
                // disposed before the connection's using block ends.
                using (IDataReader dr = conn.ExecuteReader(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        list.Add(TPCalendarEntry.FromDataReader(dr));
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Only the execute step is awaited. Rows are then pulled with the synchronous Read,
        /// because IDataReader exposes no ReadAsync.
        /// </summary>
        public static async Task<List<TPCalendarEntry>> GetEntriesAsync(int caseID, int userID, DateTime startTime, DateTime endTime)
        {
            List<TPCalendarEntry> entries = new List<TPCalendarEntry>();

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetForDateRange";
                var args = new { CaseId = caseID, UserId = userID, StartTime = startTime, EndTime = endTime };
                using (IDataReader dr = await conn.ExecuteReaderAsync(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        entries.Add(TPCalendarEntry.FromDataReader(dr));
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Same shape as GetEntries, but filters by a single Day argument, which is passed as
        /// given, including its time part.
        /// </summary>
        public static List<TPCalendarEntry> GetEntriesForDay(int caseID, int userID, DateTime day)
        {
            List<TPCalendarEntry> list = new List<TPCalendarEntry>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetForDay";
                var args = new { CaseId = caseID, UserId = userID, Day = day };
                using (IDataReader dr = conn.ExecuteReader(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        list.Add(TPCalendarEntry.FromDataReader(dr));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Async form of GetEntriesForDay. As in GetEntriesAsync, rows are still read
        /// synchronously.
        /// </summary>
        public static async Task<List<TPCalendarEntry>> GetEntriesForDayAsync(int caseID, int userID, DateTime day)
        {
            List<TPCalendarEntry> entries = new List<TPCalendarEntry>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetForDay";
                var args = new { CaseId = caseID, UserId = userID, Day = day };
                using (IDataReader dr = await conn.ExecuteReaderAsync(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        entries.Add(TPCalendarEntry.FromDataReader(dr));
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// Builds the SqlCommand by hand and opens the connection explicitly instead of using
        /// Dapper. If no row matches the item and case, a new blank entry is returned (ItemID 0,
        /// UID Guid.Empty), not null. If several rows match, only the first is mapped.
        /// </summary>
        public static TPCalendarEntry GetEntry(int itemID, int caseID)
        {
            TPCalendarEntry entry = new TPCalendarEntry();

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                // Setup the command
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "dbo.usp_TPCalendarEntry_Get";
                cmd.CommandType = CommandType.StoredProcedure;

                // Add the parameters
                cmd.Parameters.Add("@ItemID", SqlDbType.Int).Value = itemID;
                cmd.Parameters.Add("@CaseID", SqlDbType.Int).Value = caseID;

                // Open connection and execute query
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        entry = TPCalendarEntry.FromDataReader(dr);
                    }
                }
            }

            return entry;
        }


        /// <summary>
        /// Async form of GetEntry, with the same blank-entry result when nothing matches. Open and
        /// execute are awaited, while the single row is read with Read.
        /// </summary>
        public static async Task<TPCalendarEntry> GetEntryAsync(int itemID, int caseID)
        {
            TPCalendarEntry entry = new TPCalendarEntry();

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                // Setup the command
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "dbo.usp_TPCalendarEntry_Get";
                cmd.CommandType = CommandType.StoredProcedure;

                // Add the parameters
                cmd.Parameters.Add("@ItemID", SqlDbType.Int).Value = itemID;
                cmd.Parameters.Add("@CaseID", SqlDbType.Int).Value = caseID;

                // Open connection and execute query
                await conn.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    if (dr.Read())
                    {
                        entry = TPCalendarEntry.FromDataReader(dr);
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Returns the procedure's scalar as an int, or 0 when it selects nothing.
        /// </summary>
        public static int GetNewCount(int caseID, int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetNewCount";
                var args = new { CaseId = caseID, UserId = userID };
                return conn.ExecuteScalar<int>(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        public static async Task<int> GetNewCountAsync(int caseID, int userID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetNewCount";
                var args = new { CaseId = caseID, UserId = userID };
                return await conn.ExecuteScalarAsync<int>(sSql, args, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Collects column 0 of each row. GetDateTime throws if that column is DBNull or not a
        /// date, so the procedure must return one non-null date per row.
        /// </summary>
        public static List<DateTime> GetDaysWithNewEntries(int caseID, int userID)
        {
            List<DateTime> dayList = new List<DateTime>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetDaysWithNewEntries";
                var args = new { CaseId = caseID, UserId = userID };
                using (IDataReader dr = conn.ExecuteReader(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        dayList.Add(dr.GetDateTime(0));
                    }
                }
            }
            return dayList;
        }


        /// <summary>
        /// Async form of GetDaysWithNewEntries, with the same column-0 rule.
        /// </summary>
        public static async Task<List<DateTime>> GetDaysWithNewEntriesAsync(int caseID, int userID)
        {
            List<DateTime> dayList = new List<DateTime>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetDaysWithNewEntries";
                var args = new { CaseId = caseID, UserId = userID };
                using (IDataReader dr = await conn.ExecuteReaderAsync(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        dayList.Add(dr.GetDateTime(0));
                    }
                }
            }
            return dayList;
        }

        /// <summary>
        /// Runs inline parameterized SQL rather than a procedure. The count has no filter on
        /// Deleted, so entries flagged as deleted are included.
        /// </summary>
        public static int GetCountForCase(int nCaseID)
        {
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "select count(*) from dbo.TPCalendarEntry where CaseID = @CaseID ";
                var args = new { CaseID = nCaseID };
                return conn.ExecuteScalar<int>(sSql, args, commandType: CommandType.Text);
            }
        }

        /// <summary>
        /// Loads every entry the export procedure returns for the case, mapped by FromDataReader.
        /// Returns an empty list when there are none.
        /// </summary>
        public static List<TPCalendarEntry> GetAllForExport(int nUserID, int nCaseID)
        {
            List<TPCalendarEntry> calendarList = new List<TPCalendarEntry>();
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sSql = "dbo.usp_TPCalendarEntry_GetAllForExport";
                var args = new { CaseID = nCaseID };
                using (IDataReader dr = conn.ExecuteReader(sSql, args, commandType: CommandType.StoredProcedure))
                {
                    while (dr.Read())
                    {
                        TPCalendarEntry entry = TPCalendarEntry.FromDataReader(dr);
                        calendarList.Add(entry);
                    }
                }
            }
            return calendarList;
        }

        #region FromDataReader
        /// <summary>
        /// Maps the current row of any IDataReader, so it works for both SqlDataReader and Dapper
        /// readers. Call it only after Read has returned true. Int, date, bool and Guid columns are
        /// cast directly and throw InvalidCastException on DBNull. Subject and Notes become empty
        /// strings on DBNull through ToString. LastEdited, LastViewed and ThreadID use as, so
        /// DBNull becomes null. A column missing from the result set makes the indexer throw, so
        /// every procedure that feeds this method must return all fifteen columns.
        /// </summary>
        public static TPCalendarEntry FromDataReader(IDataReader dr)
        {
            // The as casts on LastEdited, LastViewed and ThreadID also yield null, without an
            // error, if the column holds a different type, for example a bigint for ThreadID.
            TPCalendarEntry cal = new TPCalendarEntry()
            {
                ItemID = (int)dr["ItemID"],
                CaseID = (int)dr["CaseID"],
                OwnerID = (int)dr["OwnerID"],
                Subject = dr["Subject"].ToString(),
                Notes = dr["Notes"].ToString(),
                StartTime = (DateTime)dr["StartTime"],
                EndTime = (DateTime)dr["EndTime"],
                CreatedWhen = (DateTime)dr["CreatedWhen"],
                Deleted = (bool)dr["Deleted"],
                IsNew = (bool)dr["IsNew"],
                LastEdited = dr["LastEdited"] as DateTime?,
                LastViewed = dr["LastViewed"] as DateTime?,
                ThreadID = dr["ThreadID"] as int?,
                UID = (Guid)dr["UID"],
                IsMultiDay = (bool)dr["IsMultiDay"]
            };
            return cal;
        }
        #endregion

        #endregion

    }
}
