/*
 * Event colour setting errors; ServerError, valued 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum SetEventColorError
    {
        ServerError
    }
}
