/*
 * Result whose payload is a list of JournalAttachment records, with
 * GetJournalAttachmentsResultsError as its error type.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetJournalAttachmentsResult : ApiRequestResult<List<JournalAttachment>, GetJournalAttachmentsResultsError>
    { }
}
