/*
 * Row of customtable_TPPasswordResetRequest that links a user to a GUID reset code and the time it
 * was issued.
 */
using System;
using SqlKata;

namespace ALRITRA.Core.Models.UserAccount
{
    public class PasswordResetRequest
    {
        public const string TableName = "customtable_TPPasswordResetRequest";

        /// <summary>
        /// SqlKata's Ignore attribute leaves ItemID out of insert and update columns.
        /// </summary>
        [Ignore]
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public Guid ResetCode { get; set; }
        public DateTime IssueDateTime { get; set; }
    }
}
