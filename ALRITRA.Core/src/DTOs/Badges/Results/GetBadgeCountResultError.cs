/*
 * Badge count error codes; the single member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.Badges.Results
{
    public enum GetBadgeCountResultError
    {
        ServerError
    }
}
