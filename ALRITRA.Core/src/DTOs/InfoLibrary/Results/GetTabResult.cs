/*
 * Specializes ApiRequestResult for one InfoLibraryTab, with GetTabError as error.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetTabResult : ApiRequestResult<InfoLibraryTab, GetTabError>
    {

    }
}
