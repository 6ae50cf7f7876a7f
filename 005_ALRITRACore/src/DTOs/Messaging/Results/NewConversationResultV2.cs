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
    }
}
