/*
 * Audit entry for a change tied to a user and optionally a case, recording who made the change,
 * when, from which IP and agent, and the values before and after. It inherits an Id that
 * serializes as "id". Both full constructors fill the same fields; the single-value form puts its
 * payload in NewValue and leaves OldValue null.
 */
using System;

namespace ALRITRA.Core.Models.Logging
{
    /// <summary>
    /// A log entry written to Cosmos DB.
    /// </summary>
    public class UserAuditLog : CosmosDbModelType
    {
        /// <summary>
        /// Leaves every property at its default, for code that fills the object through property
        /// setters.
        /// </summary>
        public UserAuditLog() { }

        /// <summary>
        /// userId and changedByUserID are kept apart, so one user's change to another user's data
        /// can be recorded.
        /// </summary>
        public UserAuditLog(
            int userId,
            int? caseId,
            string type,
            DateTimeOffset loggedWhen,
            object oldValue,
            object newValue,
            string ipAddress,
            string agent,
            int changedByUserID)
        {
            CaseID = caseId;
            UserID = userId;
            Type = type;
            LoggedWhen = loggedWhen;
            ChangedByUserID = changedByUserID;
            IPAddress = ipAddress;
            Agent = agent;
            OldValue = oldValue;
            NewValue = newValue;
        }


        /// <summary>
        /// Use this form when only one value exists; it goes to NewValue and OldValue is set to
        /// null.
        /// </summary>
        public UserAuditLog(
            int userId,
            int? caseId,
            string type,
            DateTimeOffset loggedWhen,
            object data,
            string ipAddress,
            string agent,
            int changedByUserID)
        {
            CaseID = caseId;
            UserID = userId;
            Type = type;
            LoggedWhen = loggedWhen;
            ChangedByUserID = changedByUserID;
            IPAddress = ipAddress;
            Agent = agent;
            OldValue = null;
            NewValue = data;
        }

        public int? CaseID { get; set; }

        public int UserID { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the UTC offset with the time, unlike DateTime.
        /// </summary>
        public DateTimeOffset LoggedWhen { get; set; }

        public int ChangedByUserID { get; set; }

        /// <summary>
        /// OldValue and NewValue are typed object, so any value can be stored; its shape is not
        /// fixed by this class.
        /// </summary>
        public object OldValue { get; set; }

        public object NewValue { get; set; }

        public string IPAddress { get; set; }

        public string Agent { get; set; }

        // ReSharper disable once InconsistentNaming

        public string _rid { get; set; }
    }
}
