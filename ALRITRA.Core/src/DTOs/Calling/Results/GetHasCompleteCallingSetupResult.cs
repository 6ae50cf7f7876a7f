/*
 * Nullable bool, so null is a third state, distinct from false.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public class GetHasCompleteCallingSetupResult : BaseApiRequestResult<GetHasCompleteCallingSetupError>
    {
        public bool? HasCompleteCallingSetup { get; set; }
    }
}
