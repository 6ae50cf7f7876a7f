/*
 * Drives the older UI, which OpenOlderUi reaches by signing in a subscribed account, leaving the
 * welcome screen and turning on the menu's switch. The tests then check the screen text that each
 * Session call returns for page names, labels and row counts. The calendar tests build their
 * expected strings from DateTime.Today in the current culture, so they hold on whatever day they
 * run. Every test turns the switch off again before it ends.
 */
using System;
using System.Linq;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The older UI as a user reaches it on the phone host: the menu's brand switch, there and back; its messages
    /// (a file attached from the vault) and its info library, reached through its own menu.</summary>
    [Collection("Settings")]
    public class OlderUiJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public OlderUiJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void BrandSwitch_OpensTheOlderUi_WhereAThreadIsRead_AndANewOneWithAFileFromTheVaultsPickerOpensOnceSent_AndBack()
        {
            OpenOlderUi();
            var messages = Session.Do("show");
            Assert.StartsWith("== MessagesPage", messages);
            Assert.Contains("label \"Got it, thanks Alex.\"", messages);
            Assert.Contains("swipe \"Flag\"", messages);
            // Item 1 is the first thread in the list, and it opens as the Welcome thread.
            Assert.StartsWith("== ViewMessagePage \"Welcome\"", Session.Tap("item 1"));
            Session.Do("back");

            // The file name is queued before the upload, so the picker opened by the Vault's
            // Upload returns this file.
            Session.SetNextPickedFile("older-ui-note.txt");
            Session.Do("menu");
            Session.Tap("tap \"Vault\"");
            Session.Tap("tap \"Skip Intro\"");
            Session.Tap("toolbar \"File: plus.png\"");
            Session.Tap("tap \"Upload\"");
            Session.Do("menu");
            Session.Tap("tap \"My Communications\"");
            Session.Tap("tap \"Messages");

            // The toolbar items are named by their icon files; this one opens the choice of a new
            // message.
            Session.Tap("toolbar \"File: plus_regular.png\"");
            Session.Tap("tap \"Message\"");
            Session.Tap("toolbar \"File: paperclip.png\"");
            Session.Tap("tap \"From Vault\"");
            Session.Tap("tap \"Name\"");
            // Sorting by Name and then by Date added leaves the sort control labelled Date.
            var vault = Session.Tap("tap \"Date added\"");
            Assert.Contains("tap \"Date\"", vault);
            // The file's tap target is the line just above its name label in the screen text, so
            // its number is one less.
            Session.Do("tap " + (Session.Find(vault, "label \"older-ui-note.txt\"") - 1));
            Session.Tap("toolbar \"Done\"");
            Session.Type("label \"Subject\"", "Pickup times");
            Session.Type("label \"Message\"", "Friday at 5");
            var sent = Session.Tap("Send Message\"");
            Assert.StartsWith("== ViewMessagePage \"Pickup times\"", sent);
            Assert.Contains("older-ui-note.txt", sent);

            Session.Do("back");
            Session.Do("menu");
            // With the switch off the menu returns to the newer UI, whose messaging page is
            // MessagingHistoryPage.
            Assert.StartsWith("== MessagingHistoryPage", Session.Tap("switch off"));
        }

        [Fact]
        public void InfoLibrary_FromTheMenu_ListsTheCardsCreated_AndATapOpensOne()
        {
            OpenOlderUi();
            Session.Do("menu");
            Session.Tap("tap \"Info Library\"");

            Session.Tap("button \"Add a card\"");
            Session.Type("label \"Title\"", "School contacts");
            // Creating a card returns to the library list, which has to show the new title.
            Assert.Contains("label \"School contacts\"", Session.Tap("tap \"Create Card\""));
            Assert.StartsWith("== CardPage \"Card Details\"", Session.Tap("label \"School contacts\""));
            Session.Do("back");
            // The second card is added from the toolbar icon instead of the Add a card button used
            // for the first.
            Session.Tap("toolbar \"File: plus_regular.png\"");
            Session.Type("label \"Title\"", "Doctors");
            var library = Session.Tap("tap \"Create Card\"");

            Assert.Contains("label \"Doctors\"", library);
            Assert.Contains("label \"School contacts\"", library);
            Session.Do("menu");
            Session.Tap("switch off");
        }

        [Fact]
        public void Calendar_AStartAtOneMinuteToMidnight_MovesTheEndToMidnight()
        {
            // Today plus one day is midnight at the start of tomorrow, so the "t" format of it
            // gives the midnight time the end should show.
            var tomorrow = DateTime.Today.AddDays(1);
            OpenOlderCalendar();
            Session.Do("tap 4");

            // A start of 23:59 leaves no room for an end later that day, so the end moves to
            // tomorrow's date at midnight, shown as 12:00 AM in an en-US culture.
            var form = Session.Pick("time picker", 0, "23:59");
            Assert.Contains($"date picker = \"{tomorrow:dddd}, {tomorrow:d}\"", form);
            Assert.Contains($"time picker = \"{tomorrow:t}\"", form);
            Session.Do("back");
            Session.Do("tap 1");
            Session.Tap("switch off");
        }

        [Fact]
        public void Calendar_ADailyEventEndingOnADate_IsAlsoOnThatDate()
        {
            // The first day of the current month is used, so that four days of repeats fit inside
            // one month's agenda.
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            OpenOlderCalendar();
            Session.Do("tap 4");
            Session.Type("label \"Event Name\"", "Morning check-in");
            Session.Pick("date picker", 0, first.ToString("yyyy-MM-dd"));
            Session.Pick("date picker", 1, first.ToString("yyyy-MM-dd"));
            Session.Pick("time picker", 0, "10:00");
            Session.Pick("time picker", 1, "11:00");
            // The second switch on the form turns on repeating, after which the Daily choice and
            // the On date ending become available.
            Session.TapNth("switch", 1);
            Session.Tap("button \"Daily\"");
            Session.Tap("button \"Next\"");
            Session.Tap("button \"Next\"");
            Session.Tap("button \"On date\"");
            // Daily from the 1st, ending on the 4th, covers the 1st, 2nd, 3rd and 4th, so the
            // agenda has four rows because the end date counts.
            Session.Pick("date picker", 0, first.AddDays(3).ToString("yyyy-MM-dd"));
            Session.Tap("button \"Finish\"");
            Session.Tap("tap \"Create Event\"");

            var agenda = Session.Do("wait 4");
            Assert.Equal(4, agenda.Split('\n').Count(l => l.Contains("label \"Morning check-in\"")));
            Session.Do("tap 1");
            Session.Tap("switch off");
        }

        [Fact]
        public void Calendar_AnEventsDay_IsItsGroupsTitle()
        {
            var today = DateTime.Today;
            OpenOlderCalendar();
            Session.Do("tap 4");
            Session.Type("label \"Event Name\"", "Library visit");
            Session.Pick("time picker", 0, "10:00");
            Session.Pick("time picker", 1, "11:00");
            Session.Tap("tap \"Create Event\"");

            var agenda = Session.Do("wait 4");
            // Each agenda group is titled by its day as weekday, month name and two-digit day, so
            // today's event sits under today's title.
            Assert.Contains($"tap \"{today:dddd, MMMM dd}\"", agenda);
            Session.Do("tap 1");
            Session.Tap("switch off");
        }

        [Fact]
        public void Journal_AnEditOfAnEntry_IsKept_WhenTheVaultPickerIsClosed()
        {
            OpenOlderUi();
            Session.Do("menu");
            Session.Tap("tap \"Journal\"");
            Session.Tap("toolbar \"File: pencil_square_o.png\"");
            Session.Type("label \"Title\"", "Park day");
            Session.Type("label \"Entry\"", "Went to the park.");
            Session.Tap("toolbar \"Done\"");
            Session.Do("wait 2");
            Session.Do("back");

            // Row 1 is the entry just saved.
            Session.Tap("row 1");
            var editor = Session.Type("label \"Entry\"", "Went to the park and the pool.");
            // The element two past the editor's line in the screen text opens the attachment
            // choices.
            Session.Do("tap " + (Session.Find(editor, "editor ") + 2));
            Session.Tap("tap \"Add Attachments\"");
            // "answer Vault" picks Vault from the choices, which opens the vault picker.
            Assert.StartsWith("== VaultItemSelectPage", Session.Do("answer Vault"));

            // Going back from the picker returns to the editor, which must still hold the edited
            // text.
            Assert.Contains("= \"Went to the park and the pool.\"", Session.Do("back"));
            Session.Do("back");
            Session.Do("menu");
            Session.Tap("switch off");
        }

        private void OpenOlderCalendar()
        {
            OpenOlderUi();
            Session.Do("menu");
            Session.Tap("tap \"My Communications\"");
            Session.Tap("tap \"Calendar\"");
        }

        private void OpenOlderUi()
        {
            Session.SignInSubscribed(_backend);
            // Get started passes the welcome screen, and the menu's switch then changes over to
            // the older UI.
            Session.Tap("button \"Get started\"");
            Session.Tap("tap \"Menu\"");
            Session.Tap("switch on");
        }
    }
}
