/*
 * New events count error codes; ServerError (0) is the only one.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetNewEventsCountError
    {
        ServerError
    }
}
