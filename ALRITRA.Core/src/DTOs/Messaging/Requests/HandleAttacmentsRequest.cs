/*
 * Identifies a thread and reply, along with user and case ids, for handling message attachments;
 * it can be built empty or with all four values at once.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class HandleAttacmentsRequest
    {
        [Required]
        public int ThreadId { get; set; }

        [Required]
        public int ReplyId { get; set; }
        
        public int UserId { get; set; }

        public int CaseId { get; set; }

        /// <summary>
        /// Leaves all four ids at 0 so they can be set one at a time afterward.
        /// </summary>
        public HandleAttacmentsRequest() { }

        public HandleAttacmentsRequest(int threadId, int replyId, int userId, int caseId)
        {
            ThreadId = threadId;
            ReplyId = replyId;
            UserId = userId;
            CaseId = caseId;
        }
    }
}
