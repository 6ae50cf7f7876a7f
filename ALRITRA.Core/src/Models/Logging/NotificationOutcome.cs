/*
 * Stores the result of one notification send for a user: notification and tracking IDs, a state
 * string, optional timing values and an error-details URI.
 */
using System;

namespace ALRITRA.Core.Models.Logging
{
    public class NotificationOutcome
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string NotificationId { get; set; }
        public string TrackingId { get; set; }
        public DateTime LoggedWhen { get; set; }
        public string State { get; set; }
        /// <summary>
        /// These times are nullable, so an outcome can be stored before they are known.
        /// </summary>
        public DateTime? EnqueueTime { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string PnsErrorDetailsUri { get; set; }
    }
}
