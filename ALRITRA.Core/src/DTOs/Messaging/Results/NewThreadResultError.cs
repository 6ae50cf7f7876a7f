/*
 * New thread errors; the lone member ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum NewThreadResultError
    {
        ServerError
    }
}
