/*
 * ThreadItem holds one entry in a message thread, such as a reply, a thread view event or an
 * attachment view event, and the type is set by the parameterless factories or the constructor.
 * Thread view events can also be loaded from the database: the async method runs a stored
 * procedure for one item ID and hands the open reader to the reader overload, which maps the
 * columns. Lists of items sort by UTC entry time through CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PrideTor.HelperClasses;
using PrideTor.SelmeVan;
using ALRITRA.Core.Models.Messaging;

namespace PrideTor.v3
{
    /// <summary>
    /// A message-thread entry; the sort order comes from EntryDateUtc.
    /// </summary>
    public class ThreadItem : IComparable<ThreadItem>
    {
        public ThreadItemType ItemType { get; set; }        
        public int ItemID { get; set; }
        public string Message { get; set; }
        public DateTime EntryDate { get; set; }
        /// <summary>
        /// CompareTo reads only this field, so an item whose EntryDateUtc is never set keeps
        /// DateTime.MinValue and sorts before every dated item.
        /// </summary>
        public DateTime EntryDateUtc { get; set; }
        public int CaseID { get; set; }
        public int ThreadID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public string Initials { get; set; }
        /// <summary>
        /// Callers must handle null here, because a new item has no list until AddAttachment runs.
        /// </summary>
        public List<TPAttachment> Attachments { get; set; }
        public bool IsBlobDeleted { get; set; }

        public ThreadItem() { }
        public ThreadItem(ThreadItemType itemType)
        {
            ItemType = itemType;
        }

        /// <summary>
        /// Sorting a list with this gives oldest first.
        /// </summary>
        public int CompareTo(ThreadItem other)
        {
            // The other item must not be null, because its EntryDateUtc is read directly.
            return EntryDateUtc.CompareTo(other.EntryDateUtc);
        }

        /// <summary>
        /// Attachments stays null until the first attachment is added.
        /// </summary>
        public void AddAttachment(TPAttachment att)
        {
            if (Attachments == null)
            {
                Attachments = new List<TPAttachment>();
            }

            Attachments.Add(att);
        }

        public static ThreadItem GetReplyItem()
        {
            // Only ItemType is set; the other fields keep their defaults, such as zero IDs and
            // null strings.
            return new ThreadItem { ItemType = ThreadItemType.Reply };
        }

        public static ThreadItem GetThreadViewEventItem()
        {
            return new ThreadItem { ItemType = ThreadItemType.ThreadViewEvent };
        }

        /// <summary>
        /// Reads one row by item ID and maps it with the reader overload.
        /// </summary>
        public static async Task<ThreadItem> GetThreadViewEventItemAsync(int nItemID)
        {
            var applogitem = new ThreadItem();
            applogitem.ItemType = ThreadItemType.ThreadViewEvent;

            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                SqlCommand cmd = DBHelper.GetStoredProcCommand("dbo.api_GetThreadViewEvent", conn);
                cmd.Parameters.Add("@ItemID", System.Data.SqlDbType.Int).Value = nItemID;

                // The connection must be open before ExecuteReaderAsync; it is disposed when the
                // using block ends, including after the return.
                await conn.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    // The procedure must return a row for this ID, since the mapping below reads
                    // columns from the current row whether or not ReadAsync found one.
                    await dr.ReadAsync();
                    return GetThreadViewEventItem(dr);
                }
            }
        }

        /// <summary>
        /// The EntryDate column fills EntryDateUtc, and UserID comes from CMSUserID.
        /// </summary>
        public static ThreadItem GetThreadViewEventItem(SqlDataReader dr)
        {
            // Message, CaseID, ThreadID and EntryDate keep their defaults, so a loaded view event
            // carries only its ID, UTC time, user and name.
            var threadItem = new ThreadItem(ThreadItemType.ThreadViewEvent)
            {
                ItemID = (int)dr["ItemID"],
                EntryDateUtc = (DateTime)dr["EntryDate"],
                UserID = (int)dr["CMSUserID"],
                Name = dr["Name"].ToString(),
            };
            return threadItem;
        }

        public static ThreadItem GetAttachmentViewEventItem()
        {
            return new ThreadItem { ItemType = ThreadItemType.AttachmentViewEvent };
        }
    }
}
