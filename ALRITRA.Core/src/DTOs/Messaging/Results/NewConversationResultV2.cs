namespace ALRITRA.Core.DTOs.Messaging.Results
{
    /// <summary>
    /// The IDs sit directly on the result; there is no payload.
    /// </summary>
    public class NewConversationResultV2 : BaseApiRequestResult<GetNewConversationResultError>
    {
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public int CaseID { get; set; }

        /// <summary>
        /// Marks this result as failed with the given code and message and returns it, so a caller
        /// can build and return a failure in one expression.
        /// </summary>
        public NewConversationResultV2 Error(GetNewConversationResultError errorCode, string errorMessage)
        {
            Success = false;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            return this;
        }
    }
}
