/*
 * Target address and a transcript flag for a call report.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class CallReportParam
    {
        public string ToEmail { get; set; }

        public bool IncludeTranscripts { get; set; }
    }
}
