/*
 * PDF access fetch errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum GetPdfAccessResultError
    {
        ServerError
    }
}
