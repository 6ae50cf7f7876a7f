/*
 * Specializes ApiRequestResult for a list of concrete InfoLibraryCardDto, with GetAllCardsError.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetAllCardsClientResult : ApiRequestResult<List<InfoLibraryCardDto>, GetAllCardsError>
    {

    }
}
