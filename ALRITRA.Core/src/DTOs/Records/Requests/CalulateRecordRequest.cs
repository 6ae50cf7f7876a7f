/*
 * Holds the options for calculating a record's price: signed or not, whether transcripts are
 * included, and the report type.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.DTOs;

namespace ALRITRA.Core.DTOs.Records.Requests
{
    public class CalulateRecordRequest
    {
        [Required]
        public bool Signed { get; set; }

        /// <summary>
        /// Not required; an omitted value binds as false.
        /// </summary>
        public bool IncludeTranscripts { get; set; }

        public int ReportType { get; set; }
    }
}
