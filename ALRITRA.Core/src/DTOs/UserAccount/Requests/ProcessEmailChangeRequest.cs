/*
 * Carries a single Code string, with no validation attributes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class ProcessEmailChangeRequest
    {
        public string Code { get; set; }
    }
}
