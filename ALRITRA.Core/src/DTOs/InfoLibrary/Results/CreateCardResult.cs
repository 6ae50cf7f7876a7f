/*
 * Result of creating a card, adding nothing beyond the CreateCardError type.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class CreateCardResult : BaseApiRequestResult<CreateCardError>
    { }
}
