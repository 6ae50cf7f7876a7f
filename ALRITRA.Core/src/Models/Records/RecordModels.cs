/*
 * Collects numeric codes for PDF access levels, report types and record order statuses, plus two
 * log row shapes for generated PDFs and their downloads. Report types appear twice: as int
 * constants usable as switch case labels and as an enum with the same numbers for typed use.
 * PdfRecordLog converts its stored int into that enum. Both log classes name their tables through
 * TableName.
 */
using System;
using System.Dynamic;

namespace ALRITRA.Core.Models.Records
{
    public static class RecordConstants
    {
        public static class TPPdfAccessType
        {
            /// <summary>
            /// These are static fields, not const, so unlike the report type codes they can't be
            /// used as switch case labels.
            /// </summary>
            public static int NONE = 1;
            public static int ONEDAY_BY_PRINT = 2;
            public static int ONEDAY_BY_PURCHASE = 3;
            public static int UNLIMITED = 4;
            public static int UNLIMITED_PREMIUM_MEMBERSHIP = 5;
        }

        public static class TPReportType
        {
            public const int Standard = 1;
            public const int Calendar = 2;
            public const int Journal = 3;
            public const int Call = 4;
            public const int SingleCall = 5;
            public const int InfoLibrary = 6;
            public const int Payments = 7;
            public const int IPReport = 8;

            /// <summary>
            /// Each enum member must keep the same number as its constant above, because
            /// PdfRecordLog.ReportName casts the stored int straight into this enum.
            /// </summary>
            public enum ReportType
            {
                Standard = 1,
                Calendar = 2,
                Journal = 3,
                Call = 4,
                SingleCall = 5,
                InfoLibrary = 6,
                Payments = 7,
                IPReport = 8
            }
		}

        /// <summary>
        /// Order status codes run from Pending as 1 to Cancelled as 4.
        /// </summary>
        public static class TPRecordOrderStatus
        {
            public const int Pending = 1;
            public const int Paid = 2;
            public const int Shipped = 3;
            public const int Cancelled = 4;
        }
    }
    public class PdfRecordDownloadLog
    {
        public const string TableName = "TPPdfRecordDownloadLog";
        public int ItemID { get; set; }
        public string DocumentID { get; set; }
        public bool Success { get; set; }
        public DateTime AccessedWhen { get; set; }
        public string IPAddress { get; set; }
        public string UserAgent { get; set; }
    }

    public class PdfRecordLog
    {
        public const string TableName = "TPPdfRecordLog";
        public int ItemID { get; set; }
        public string DocumentID { get; set; }
        public string EmailSentTo { get; set; }
        public DateTime CreatedWhen { get; set; }
        public int? PageCount { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public int GeneratedByUserID { get; set; }
        public DateTime? ReportGenTimeUtc { get; set; }
        public int ReportType { get; set; }
        public string AccessCode { get; set; }

        // we dont really need these 2, keeping them for backwards compatibility
        public string ReportBlobName { get { return DocumentID + ".pdf"; } set { } }
        /// <summary>
        /// Like ReportBlobName above, ReportName is computed and its empty setter throws away any
        /// assigned value. The cast is unchecked, so a ReportType of 9 yields an unnamed enum value
        /// rather than an exception. ReportBlobName appends ".pdf" to DocumentID, so "abc" gives
        /// "abc.pdf".
        /// </summary>
        public RecordConstants.TPReportType.ReportType ReportName { get { return (RecordConstants.TPReportType.ReportType)ReportType; } set { } }
    }
}
