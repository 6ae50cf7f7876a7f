/*
 * Portal-session result that adds a SessionUrl to BaseApiRequestResult with its error type.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public class CreateCustomerPortalSessionResult : BaseApiRequestResult<CreateCustomerPortalSessionResultError>
    {
        public string SessionUrl { get; set; }
    }
}
