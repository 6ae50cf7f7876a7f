using System;
using JaltaRix.Models.Journal;
using PrideTor.SelmeVan;
using Xunit;

namespace JaltaRix.Tests.Gen1
{
    public class JournalListEntryTests
    {
        // The gen-1 journal list shows each API entry (which has no title) through TPDisplayEntry.
        [Fact]
        public void ApiEntry_ShowsItsLines()
        {
            var written = new TPDisplayEntry(new TPJournalEntry { ItemID = 7, AttachmentCount = 2, Message = "Pick-up moved" + Environment.NewLine + "to 5pm " });
            Assert.Equal(7, written.ItemID);
            Assert.Equal(2, written.AttachmentCount);
            Assert.Equal("Untitled", written.TitleLine);
            Assert.Equal("Pick-up movedto 5pm", written.PreviewLine);

            var empty = new TPDisplayEntry(new TPJournalEntry { Message = "" });
            Assert.Equal("New Entry", empty.TitleLine);
            Assert.Equal("No Entry Preview Text", empty.PreviewLine);
        }
    }
}
