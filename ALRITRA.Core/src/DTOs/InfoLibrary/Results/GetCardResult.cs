/*
 * Specializes ApiRequestResult for one InfoLibraryCard, with GetCardError as error.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetCardResult : ApiRequestResult<InfoLibraryCard, GetCardError>
    {

    }
}
