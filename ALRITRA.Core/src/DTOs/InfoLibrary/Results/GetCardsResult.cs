/*
 * Specializes ApiRequestResult for a list of InfoLibraryCard, with GetCardsError.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetCardsResult : ApiRequestResult<List<InfoLibraryCard>, GetCardsError>
    {

    }
}
