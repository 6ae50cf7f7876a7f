/*
 * Describes a message thread with its subject, dates, flags, owner and last-replier IDs, a preview
 * and the items in it. Several name-based members are marked Obsolete, so using them causes
 * compiler warnings; the name getters join first and last names with one space. MessagingThreadV2
 * adds an optional last view date.
 */
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Messaging
{
    public class MessagingThread
    {

        /// <summary>
        /// Starting ThreadItems as an empty list lets callers add items without a null check.
        /// </summary>
        public MessagingThread()
        {
            ThreadItems = new List<MessagingThreadItem>();
        }

        public int ThreadID { get; set; }

        public string Subject { get; set; }

        public DateTime LastReplyDate { get; set; }

        public bool HasCall { get; set; }

        public bool IsNew { get; set; }

        [Obsolete]
        public int UserID { get; set; }

        public List<MessagingThreadItem> ThreadItems { get; set; }

        public string TimeZoneIdentifier { get; set; }

        /// <summary>
        /// String concatenation treats null as empty, so with both names null this returns a single
        /// space.
        /// </summary>
        [Obsolete]
        public string LastReplyName => LastReplyFirstName + " " + LastReplyLastName;

        public DateTime CreateDate { get; set; }

        [Obsolete]
        public string CreatedBy => OwnerFirstName + " " + OwnerLastName;

        public int LastReplyUserID { get; set; }

        public int OwnerUserID { get; set; }

        public string LastReplyPreview { get; set; }

        [Obsolete]
        public string LastReplyFirstName { get; set; }

        [Obsolete]
        public string LastReplyLastName { get; set; }

        [Obsolete]
        public string OwnerFirstName { get; set; }

        [Obsolete]
        public string OwnerLastName { get; set; }
    }

    public class MessagingThreadV2 : MessagingThread
    {
        public DateTimeOffset? LastViewDate { get; set; }
    }
}
