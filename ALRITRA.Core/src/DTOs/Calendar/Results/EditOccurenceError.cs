/*
 * Occurrence edit error codes; ServerError at 0 is the only member.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum EditOccurenceError
    {
        ServerError
    }
}
