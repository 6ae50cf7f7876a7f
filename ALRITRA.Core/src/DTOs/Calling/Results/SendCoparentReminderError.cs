/*
 * Coparent reminder send errors; only ServerError is declared, as 0.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public enum SendCoparentReminderError
    {
        ServerError
    }
}
