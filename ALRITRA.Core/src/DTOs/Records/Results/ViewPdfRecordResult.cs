/*
 * Carries a PDF record's content as a Stream alongside the base result's typed error.
 */
using System.IO;

namespace ALRITRA.Core.DTOs.Records.Results
{
    public class ViewPdfRecordResult : BaseApiRequestResult<ViewPdfRecordResultError>
    {
        public Stream PdfStream { get; set; }
    }
}
