/*
 * Returns the ID of the record order created when a report starts.
 */
namespace ALRITRA.Core.DTOs.Records
{
    public class StartReportResult
    {
        public int RecordOrderId { get; set; }
    }
}
