/*
 * Adds no members to the base result typed by SendCoparentReminderError.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public class SendCoparentReminderResult : BaseApiRequestResult<SendCoparentReminderError>
    {
    }
}
