/*
 * Wraps a TPAttachmentPage in the shared result type, paired with the same error type that
 * GetCaseAttachmentsResult uses.
 */
namespace ALRITRA.Core.DTOs.AttachmentLibrary.Results
{
    using System.Collections.Generic;

    using global::System;
    using global::System.IO;

    using global::System.Text;

    using ALRITRA.Core.Models.Case;

    public class CaseAttachmentResult : ApiRequestResult<TPAttachmentPage, GetCaseAttachmentsResultError>
    {
    }

    public class TPAttachmentPage
    {
        public List<CaseAttachment> PagedAttachments { get; set; }

        /// <summary>
        /// Set separately from PagedAttachments, so it need not equal PagedAttachments.Count.
        /// </summary>
        public int AttachmentsCount { get; set; }

        public string SearchTerm { get; set; }
    }
}
