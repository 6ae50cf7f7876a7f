/*
 * Returns an integer payload for PDF access, with errors typed as GetPdfAccessResultError.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public class GetPdfAccessResult : ApiRequestResult<int, GetPdfAccessResultError>
    {
    }
}
