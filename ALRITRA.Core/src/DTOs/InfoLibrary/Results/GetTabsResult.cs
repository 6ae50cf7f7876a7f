/*
 * Specializes ApiRequestResult for a list of InfoLibraryTab, with GetTabsError.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetTabsResult : ApiRequestResult<List<InfoLibraryTab>, GetTabsError>
    {

    }
}
