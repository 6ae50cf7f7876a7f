/*
 * Carries a single phone number string, with no validation attributes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class EnableMfaSmsRequest
    {
        public string PhoneNumber { get; set; }
    }
}
