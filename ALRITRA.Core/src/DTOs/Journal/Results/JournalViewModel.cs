/*
 * Holds a list of journal entries and a count, both set through its only constructor.
 */
using System.Collections.Generic;

using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class JournalViewModel
    {
        public List<JournalEntry> Entries { get; set; }
        public int Count { get; set; }

        /// <summary>
        /// Assigns the passed list itself, so later changes to that list show through Entries.
        /// </summary>
        public JournalViewModel(List<JournalEntry> entires, int count)
        {
            Entries = entires;
            Count = count;
        }
    }
}
