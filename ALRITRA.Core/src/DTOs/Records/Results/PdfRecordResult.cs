/*
 * Reports the outcome of a PDF record operation, with no payload beyond the shared base result.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public class PdfRecordResult : BaseApiRequestResult<PPdfRecordResultError>
    {
    }
}
