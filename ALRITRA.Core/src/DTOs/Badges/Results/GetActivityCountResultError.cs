/*
 * Activity count error codes; only ServerError, which has value 0.
 */
namespace ALRITRA.Core.DTOs.Badges.Results
{
    public enum GetActivityCountResultError
    {
        ServerError
    }
}
