/*
 * Holds one report job as stored: when it ran, its size and cost, the blob name, and flags for
 * completion, the signed option and included transcripts.
 */
using System;

namespace ALRITRA.Core.DTOs.Records
{
    public class ReportJob
    {
        public int JobID { get; set; }
        /// <summary>
        /// Non-nullable, so a job with no time set carries DateTime.MinValue.
        /// </summary>
        public DateTime JobDateTime { get; set; }
        public int PageCount { get; set; }
        public int ReportType { get; set; }
        public string BlobName { get; set; }
        public decimal PrintedCost { get; set; }
        public bool IsComplete { get; set; }
        public bool IsSignedOption { get; set; }
        public bool IncludeTranscript { get; set; }
    }
}
