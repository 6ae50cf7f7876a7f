/*
 * Specializes ApiRequestResult for a list of IInfoLibraryCardDto, with GetAllSharedCardsError.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetAllSharedCardsResult : ApiRequestResult<List<IInfoLibraryCardDto>, GetAllSharedCardsError>
    {

    }
}
