/*
 * Describes a report request and what happens to the result: emailing it as an attachment,
 * uploading it as a blob, notifying the user, and linking it to an order, call or video item. The
 * four-parameter constructor picks an email template and attachment name from the report type and
 * adds a ReportName replacement for that template. The other constructors set only the user, case
 * and time zone. AddReplacement creates Replacements on first use.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.Mail;
using static ALRITRA.Core.Models.Records.RecordConstants;

namespace ALRITRA.Core.Models.Records
{
    public class ReportJobUnified
    {
        public int ReportType { get; set; }

        public int? TPReportJobID { get; set; }

        public bool IsForPageCountOnly { get; set; }

        // added for Per Page Charges
        public string DocumentID { get; set; }

        public int CaseID { get; set; }
        public int ForUserID { get; set; }

        public int? TimeZoneUserID { get; set; }
        public string TimeZoneIdentifier { get; set; }

        public string ShortDateFormat { get; set; }

        public bool SendEmailAttachment { get; set; }
        public string Email { get; set; }
        public string EmailTemplateName { get; set; }
        public Dictionary<string, string> Replacements { get; set; }
        public string EmailAttachmentName { get; set; }

        public bool UploadBlobToStorage { get; set; }

        public string BlobName { get; set; }
        public string BlobContainerName { get; set; }
        /// <summary>
        /// BlobContentType starts as application/pdf, while every other property starts at its
        /// type's default.
        /// </summary>
        public string BlobContentType { get; set; } = "application/pdf";

        public string BlobFriendlyName { get; set; }
        public bool IsSignedOption { get; set; }
        public bool EmailAffidavit { get; set; }
        public bool IncludeTranscripts { get; set; }

        public int? RecordOrderID { get; set; }
        public int? RecordOrderItemID { get; set; }
        public int? CallLogItemID { get; set; }
        public int? VideoCallItemID { get; set; }
        public int? VideoVoicemailItemID { get; set; }

        // jobs page
        public bool PushNotifyUser { get; set; }

        [Obsolete]
        public string PushNotifyUrl { get; set; }

        public string RequestedByName { get; set; }
        public string SignedByName { get; set; }

        public bool ForceCrossPlatformCompatability { get; set; }

        public ReportJobUnified() { }

        /// <summary>
        /// TimeZoneUserID defaults to the user the report is for; both parameterized constructors
        /// do this.
        /// </summary>
        public ReportJobUnified(int forUserID, int caseID)
        {
            ForUserID = forUserID;
            CaseID = caseID;
            TimeZoneUserID = forUserID;
        }

        // we need this so late 2018 rebrand job shows the correct email and attachment name
        public ReportJobUnified(int forUserID, int caseID, int reportType, bool isPrinted = false)
        {
            ForUserID = forUserID;
            CaseID = caseID;
            TimeZoneUserID = forUserID;
            ReportType = reportType;

            // isPrinted chooses the printed-purchase template over the generic report template,
            // but the default case below overrides either choice for an unknown type.
            EmailTemplateName = isPrinted ? MailTemplateNames.PurchasePrintedGeneric : MailTemplateNames.EmailGenericReport;

            // Each known type sets an attachment file name and one ReportName replacement. For
            // example, reportType 4 and reportType 5 both give CallRecord.pdf with the Calling
            // name.
            switch (reportType)
            {
                case TPReportType.Standard:
                    EmailAttachmentName = "MessagingRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.Messaging);
                    break;
                case TPReportType.Calendar:
                    EmailAttachmentName = "CalendarRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.Calendar);
                    break;
                case TPReportType.Journal:
                    EmailAttachmentName = "JournalRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.Journal);
                    break;
                case TPReportType.Call:
                case TPReportType.SingleCall:
                    EmailAttachmentName = "CallRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.Calling);
                    break;
                case TPReportType.InfoLibrary:
                    EmailAttachmentName = "InfoLibraryRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.InfoLibrary);
                    break;
                case TPReportType.Payments:
                    EmailAttachmentName = "PaymentsRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.Payments);
                    break;
                case TPReportType.IPReport:
                    EmailAttachmentName = "IPRecord.pdf";
                    AddReplacement("ReportName", TemplateReplacementNames.IP);
                    break;
                // An unknown type such as 0 or 9 sets EmailTemplateName to an empty string and
                // leaves EmailAttachmentName and Replacements null.
                default:
                    EmailTemplateName = "";
                    break;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key. Adding "ReportName" after the
        /// four-parameter constructor has already added it fails that way.
        /// </summary>
        public void AddReplacement(string key, string value)
        {
            if (Replacements == null)
            {
                Replacements = new Dictionary<string, string>();
            }

            Replacements.Add(key, value);
        }
    }
}
