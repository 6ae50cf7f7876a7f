/*
 * Thread fetch errors; ServerError, value 0, is the only member.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum GetThreadResultError
    {
        ServerError
    }
}
