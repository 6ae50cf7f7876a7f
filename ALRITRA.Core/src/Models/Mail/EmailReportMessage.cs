/*
 * Holds the settings for one emailed report, starting from a default template and an empty
 * replacement map that callers fill in.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Mail
{
    public class EmailReportMessage
    {
        public int GenUserID { get; set; }

        private int _forUserID;
        public int ForUserID
        {
            get
            {
                // Zero in the backing field means unset, so the getter falls back to GenUserID;
                // for example, with GenUserID 5 and nothing assigned, ForUserID reads as 5.
                if (_forUserID == 0)
                {
                    return GenUserID;
                }

                return _forUserID;
            }

            set
            {
                _forUserID = value;
            }
        }

        public int CaseID { get; set; }

        public string TimeZoneIdentifier { get; set; }

        public int ReportType { get; set; } = 1;

        public string ShortDateFormat { get; set; }

        public string Template { get; set; } = MailTemplateNames.EmailReport;

        /// <summary>
        /// Starts empty rather than null so callers can add entries directly.
        /// </summary>
        public Dictionary<string,string> Replacements { get; set; } = new Dictionary<string, string>();

        public string Email { get; set; }

        public bool IncludeTranscripts { get; set; }

        public int? ItemID { get; set; }

        public string BlobName { get; set; }

        public string DocumentID { get; set; }
    }
}
