/*
 * The two fields of CallReportParam plus the CallLogItemID of one call.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class SingleCallReportParam
    {
        public int CallLogItemID { get; set; }

        public string ToEmail { get; set; }

        public bool IncludeTranscripts { get; set; }
    }
}
