/*
 * Carries one page of case attachments plus a separate Count, exposed through the message-thread
 * paged-results interface.
 */
namespace ALRITRA.Core.DTOs.AttachmentLibrary
{
    using System.Collections.Generic;

    using ALRITRA.Core.Models.Case;

    public class AttachmentsPagedResultsDto : IMessageThreadsPagedResultsDto
    {
        public int Count { get; set; }

        public List<CaseAttachment> Attachments { get; set; }
    }
}
