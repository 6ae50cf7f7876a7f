/*
 * Specializes ApiRequestResult for one InfoLibraryCard, with ViewCardError as error.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class ViewCardResult : ApiRequestResult<InfoLibraryCard, ViewCardError>
    {

    }
}
