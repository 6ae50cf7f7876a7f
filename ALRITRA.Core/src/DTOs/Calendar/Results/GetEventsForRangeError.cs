/*
 * Range events fetch errors; ServerError, value 0, is the one code.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetEventsForRangeError
    {
        ServerError
    }
}
