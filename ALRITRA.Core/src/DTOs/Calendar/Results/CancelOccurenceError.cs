/*
 * Errors for cancelling one occurrence; ServerError (0) is the only code.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum CancelOccurenceError
    {
        ServerError
    }
}
