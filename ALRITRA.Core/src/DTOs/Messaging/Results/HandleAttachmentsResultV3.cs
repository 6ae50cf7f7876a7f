/*
 * Has the same payload and error types as HandleAttachmentsResult, plus a list of Attachment
 * records carried alongside.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class HandleAttachmentsResultV3 : ApiRequestResult<BooleanApiResult, HandleAttachmentsResultsError>
    {
        public List<Attachment> Attachments { get; set; }
    }
}
