/*
 * Row for TPVideoCallingRevJob that ties a call channel to an external job ID, with status text,
 * creation and completion times, metadata, failure text and an optional duration in seconds.
 */
using SqlKata;
using System;

namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoCallingRevJob { 
        public const string TableName = "TPVideoCallingRevJob";

        /// <summary>
        /// There is no [Ignore] on this ItemID, so SqlKata includes it in the columns it builds
        /// from this object.
        /// </summary>
        public int ItemID { get; set; }

        public string Channel { get; set; }

        public string RevJobID { get; set; }

        public string Status { get; set; }

        public DateTime CreatedOn { get; set; }
        public DateTime? CompletedOn { get; set; }

        public string Metadata { get; set; }

        public string Failure { get; set; }
        public string FailureDetail { get; set; }
        public double? DurationSeconds { get; set; }

        public VideoCallingRevJob()
        {

        }
    }
}
