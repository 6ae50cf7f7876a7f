/*
 * Result wrapper carrying BadgeCounts; it shares its error type with GetBadgeCountResultV2.
 */
namespace ALRITRA.Core.DTOs.Badges.Results
{
    public class GetBadgeCountResult : ApiRequestResult<BadgeCounts, GetBadgeCountResultError>
    {
    }
}
