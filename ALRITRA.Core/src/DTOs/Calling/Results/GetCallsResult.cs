/*
 * Adds a list of GenericCall to the base result typed by GetCallsError.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    using System.Collections.Generic;

    using ALRITRA.Core.Models.Calling;

    public class GetCallsResult : BaseApiRequestResult<GetCallsError>
    {
        public List<GenericCall> Calls { get; set; }
    }
}
