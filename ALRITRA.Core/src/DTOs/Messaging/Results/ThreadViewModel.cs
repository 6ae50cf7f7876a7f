/*
 * Holds a thread's subject, a user id, a time zone identifier and the thread's items.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class ThreadViewModel
    {
        public int UserID { get; set; }

        public string Subject { get; set; }

        public string TimeZoneIdentifier { get; set; }

        public List<MessagingThreadItem> ThreadItems { get; set; }

        /// <summary>
        /// Starts ThreadItems as an empty list, so it is not null unless a caller later sets it to
        /// null.
        /// </summary>
        public ThreadViewModel()
        {
            ThreadItems = new List<MessagingThreadItem>();
        }
    }
}
