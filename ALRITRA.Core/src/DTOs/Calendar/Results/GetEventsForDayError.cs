/*
 * Day events fetch errors; ServerError, value 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetEventsForDayError
    {
        ServerError
    }
}
