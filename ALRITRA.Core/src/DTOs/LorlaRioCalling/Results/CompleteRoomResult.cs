/*
 * Completion outcome with CompleteRoomError codes and any provider exception text.
 */
namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    public class CompleteRoomResult : BaseApiRequestResult<CompleteRoomError>
    {
        public string ProviderException { get; set; }
    }
}
