/*
 * Failure kinds a conversation info lookup can report; server error is the only one.
 */
namespace ALRITRA.Core.Web.DTO.Calendar
{
    public enum GetConversationInfoResultError
    {
        ServerError,
    }
}
