/*
 * Event edit error codes; one member, ServerError, with value 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum EditEventError
    {
        ServerError
    }
}
