/*
 * Same error type as GetBadgeCountResult, but the payload holds only the New counts.
 */
namespace ALRITRA.Core.DTOs.Badges.Results
{
    public class GetBadgeCountResultV2 : ApiRequestResult<BadgeCountsV2, GetBadgeCountResultError>
    {
    }
}
