/*
 * Event creation error codes; ServerError, value 0, is the only member.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum CreateEventError
    {
        ServerError
    }
}
