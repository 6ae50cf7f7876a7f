/*
 * Result of a tab edit, with EditTabError as its error type.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class EditTabResult : BaseApiRequestResult<EditTabError>
    {

    }
}
