/*
 * Record purchase start errors; the lone member ServerError is 0.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum PurchaseRecordStartResultError
    {
        ServerError
    }
}
