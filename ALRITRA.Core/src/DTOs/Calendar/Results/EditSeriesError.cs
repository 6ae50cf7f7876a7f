/*
 * Series edit error codes; the lone member ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum EditSeriesError
    {
        ServerError
    }
}
