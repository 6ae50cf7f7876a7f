/*
 * Uses itself as the payload type, adding ExceptionDate to what it inherits.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System;

    public class CancelOccurenceResult : ApiRequestResult<CancelOccurenceResult, CancelOccurenceError>
    {
        public DateTime ExceptionDate { get; set; }
    }
}
