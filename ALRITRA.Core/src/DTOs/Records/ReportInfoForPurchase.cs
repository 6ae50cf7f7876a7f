/*
 * Describes one report job ready for purchase: its job ID, report type, page count, printed cost
 * as a decimal, and the name of the stored blob.
 */
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Payments;

namespace ALRITRA.Core.DTOs.Records
{
    public class ReportInfoForPurchase
    {
        public int JobID { get; set; }
        public int ReportType { get; set; }
        public int PageCount { get; set; }
        public decimal PrintedCost { get; set; }

        public string BlobName { get; set; }
    }
}
