/*
 * Pairs a Count with one list of journal entries and implements IJournalPagedResultsDto.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.DTOs.Journal
{
    public class JournalPagedResultsDto : IJournalPagedResultsDto
    {
        public int Count { get; set; }
        public List<Models.Journal.JournalEntry> Entries { get; set; }
    }
}
