/*
 * Result wrapper carrying ActivityCounts or a GetActivityCountResultError.
 */
namespace ALRITRA.Core.DTOs.Badges.Results
{
    public class GetActivityCountResult : ApiRequestResult<ActivityCounts, GetActivityCountResultError>
    {
    }
}
