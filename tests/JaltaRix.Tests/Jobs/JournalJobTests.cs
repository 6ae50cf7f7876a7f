/*
 * Works the journal screens through Session as a subscribed user. Write creates entries and Search
 * finds them by keyword; the first test then edits and deletes an entry from its details. Fields
 * are found by their placeholder text in a fresh screen dump each time, so TypeInto and Search
 * work wherever the field sits in the listing.
 */
using JaltaRix.Resx;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The newer UI's journal as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class JournalJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public JournalJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void WrittenEntries_AreListed_FoundBySearch_Edited_AndDeleted()
        {
            OpenJournal();
            Write("Zoo trip", "Saw the lions.");
            // Write returns the list after each save, so the second call's list must hold both
            // entries.
            var list = Write("Bake sale", "Sold out by noon.");
            Assert.Contains("label \"Zoo trip\"", list);
            Assert.Contains("label \"Bake sale\"", list);

            TypeInto($"entry \"{AppResources.JournalSearchPlaceholderText}\"", "lions");
            // Enter is sent to the search entry located in the current screen, and only the entry
            // whose text holds "lions" may remain.
            var found = Session.Do("enter " + Session.Find(Session.Do("show"), $"entry \"{AppResources.JournalSearchPlaceholderText}\""));
            Assert.Contains("label \"Zoo trip\"", found);
            Assert.DoesNotContain("Bake sale", found);

            Session.Tap("label \"Zoo trip\"");
            TypeInto($"editor \"{AppResources.JournalDetailsPlaceholder}\"", "Saw the lions and the bears.");
            Session.Tap("button \"Save\"");
            Session.Do("wait 4");
            // The screen reached after saving must show the edited text in place of the original.
            Assert.Contains("label \"Saw the lions and the bears.\"", Session.Do("tap 2"));

            Session.Tap("label \"Zoo trip\"");
            Session.Do("tap 4");
            Session.Do("answer Delete");
            Assert.DoesNotContain("Zoo trip", Session.Do("wait 4"));
        }

        [Fact]
        public void ASecondSearch_FindsEntriesThatTheFirstLeftOut()
        {
            OpenJournal();
            Write("Park day", "Fed the ducks.");
            Write("Piano lesson", "Played the scales.");

            // The second search runs while the first one's results are shown. It must find Piano
            // lesson, which "ducks" left out, and drop Park day.
            Search("ducks");
            var found = Search("scales");
            Assert.Contains("label \"Piano lesson\"", found);
            Assert.DoesNotContain("Park day", found);
        }

        /// <summary>Alex, subscribed, signs in and opens the journal from the menu, past its welcome.</summary>
        private void OpenJournal()
        {
            Session.SignInSubscribed(_backend);
            Session.Tap("tap \"Menu\"");
            Session.Tap($"label \"{AppResources.JournalNavMenuTitle}\"");
            Session.Tap("button \"Get started\"");
        }

        /// <summary>The header's add icon, the title and text, Save; back to the list, which it gives.</summary>
        private static string Write(string title, string text)
        {
            Session.Do("tap 3");
            TypeInto($"entry \"{AppResources.JournalTitlePlaceholder}\"", title);
            TypeInto($"editor \"{AppResources.JournalDetailsPlaceholder}\"", text);
            Session.Tap("button \"Save\"");
            Session.Do("wait 4");
            return Session.Do("tap 2");
        }

        /// <summary>The search bar's keyword, then enter; gives the list.</summary>
        private static string Search(string keyword)
        {
            var field = $"entry \"{AppResources.JournalSearchPlaceholderText}\"";
            TypeInto(field, keyword);
            // The entry is located again after typing because each show is a new dump; enter goes
            // to the index found.
            return Session.Do("enter " + Session.Find(Session.Do("show"), field));
        }

        /// <summary>
        /// Locates the field by its description in the current screen and types at that index; for
        /// example, a field found at 6 gives "type 6 " followed by the text.
        /// </summary>
        private static void TypeInto(string field, string text) =>
            Session.Do("type " + Session.Find(Session.Do("show"), field) + " " + text);
    }
}
