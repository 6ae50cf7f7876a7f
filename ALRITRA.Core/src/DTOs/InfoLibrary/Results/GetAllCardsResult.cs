/*
 * Like GetAllCardsClientResult, but its list holds the IInfoLibraryCardDto interface type.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetAllCardsResult : ApiRequestResult<List<IInfoLibraryCardDto>, GetAllCardsError>
    {

    }
}
