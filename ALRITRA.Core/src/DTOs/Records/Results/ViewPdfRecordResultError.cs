/*
 * PDF record view errors; ServerError, value 0, stands alone.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum ViewPdfRecordResultError
    {
        ServerError
    }
}
