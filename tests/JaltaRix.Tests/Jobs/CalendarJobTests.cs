/*
 * Works the calendar screens through Session as a signed-in subscribed user, creating events with
 * NewEvent and Create and asserting on the screen text that Session calls return. Every time is an
 * hour offset from today, so the strings asserted are formatted from the same DateTime values the
 * pickers were given. The last test signs in as a second account to check how the first account's
 * event appears to the other parent.
 */
using System;
using System.Linq;
using JaltaRix.Resx;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The newer UI's calendar as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class CalendarJobTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Today at midnight; for example, AddHours(10) is 10:00 today and AddHours(17.5) is 17:30.
        /// </summary>
        private static readonly DateTime Day = DateTime.Today;
        private readonly Backend _backend;

        public CalendarJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void NewEvents_AreRowsOnTheirDay_AtTheTimesEntered()
        {
            OpenCalendar();
            NewEvent("Dentist", Day.AddHours(10), Day.AddHours(11));
            Create();
            NewEvent("School play", Day.AddHours(9), Day.AddHours(10));
            // The second event's switch is tapped from off before creating it, and the asserts
            // below expect an "All day" label alongside the first event's time range.
            Session.Tap("switch off");
            var list = Create();

            Assert.Contains($"label \"{Day:dddd}, {Day:d}\"", list);
            // The range uses the current culture's short time pattern ('t'), for example "10:00 AM
            // - 11:00 AM" under en-US.
            Assert.Contains($"label \"{Day.AddHours(10):t} - {Day.AddHours(11):t}\"", list);
            Assert.Contains("label \"School play\"", list);
            Assert.Contains("label \"All day\"", list);
        }

        [Fact]
        public void EditingASeries_KeepsItsEndDate()
        {
            var until = Day.AddDays(14);
            OpenCalendar();
            NewEvent("Soccer practice", Day.AddHours(17), Day.AddHours(18));
            // The switch at index 1 is tapped before the weekly and end-date choices, and the end
            // date goes into the date picker at index 2.
            Session.TapNth("switch", 1);
            Session.Tap("button \"Weekly\"");
            Session.Tap("button \"On date\"");
            Session.Pick("date picker", 2, until.ToString("yyyy-MM-dd"));
            Create();

            Open("Soccer practice");
            Session.Do("tap 3");
            var form = Session.Do("answer Edit series");
            // Editing the series must show the chosen end date again, written as full month name,
            // day and year.
            Assert.Contains($"date picker = \"{until:MMMM d, yyyy}\"", form);
            // The end time moves to 18:30 before the start moves to 17:30; the final assert
            // expects the row to read the range built from AddHours(17.5) and AddHours(18.5).
            Session.Pick("time picker", 1, "18:30");
            Session.Pick("time picker", 0, "17:30");
            Session.Tap("button \"Save\"");

            var details = Session.Do("wait 2");
            // The details must name the series end after "until", with the weekday, month, day and
            // year.
            Assert.Contains($"until {until:dddd, MMMM d, yyyy}\"", details);
            Session.Do("tap 2");
            Assert.Contains($"label \"{Day.AddHours(17.5):t} - {Day.AddHours(18.5):t}\"", Session.Do("wait 2"));
        }

        [Fact]
        public void AnOpenedEvent_IsEdited_AndOnceDeletedIsListedUnderDeleted()
        {
            OpenCalendar();
            NewEvent("Parent meeting", Day.AddHours(12), Day.AddHours(13));
            Create();

            // A newly created event of one's own shows no "Viewed by" line in its details.
            Assert.DoesNotContain("Viewed by", Open("Parent meeting"));
            Session.Do("tap 3");
            Session.Do("answer Edit event");
            Session.Type(AppResources.CalendarFormEventName, "Parent-teacher meeting");
            Assert.Contains("label \"Parent-teacher meeting\"", Session.Tap("button \"Save\""));

            Session.Do("tap 3");
            Session.Do("answer Delete event");
            Session.Tap("button \"Delete event\"");
            Session.Do("tap 12");
            Session.Do("answer Deleted");
            var deleted = Session.Do("wait 2");

            Assert.Contains("label \"Deleted events\"", deleted);
            Assert.Contains("label \"Parent-teacher meeting\"", deleted);
        }

        [Fact]
        public void TheCoparentsNewEvent_IsAnUnseenRowWithoutItsTitle()
        {
            OpenCalendar();
            NewEvent("Pediatrician", Day.AddHours(15), Day.AddHours(16));
            Create();

            // The second account gets its subscription before signing in. Its calendar must show
            // the unseen-event placeholder text and must not show the subject the first account
            // entered.
            _backend.Post("/_test/subscription?userName=blair.parent&tier=2");
            CallingJobTests.SignIn(_backend, "blair");
            Session.Tap("tap \"Calendar\"");
            var list = Session.Tap("button \"Get started\"");

            Assert.Contains($"label \"{AppResources.CalendarUnseenEvent}\"", list);
            Assert.DoesNotContain("Pediatrician", list);
        }

        /// <summary>Alex, subscribed, signs in and opens the calendar past its welcome.</summary>
        private void OpenCalendar()
        {
            // Each test starts with a fresh sign-in against this class's backend fixture.
            Session.SignInSubscribed(_backend);
            Session.Tap("tap \"Calendar\"");
            Session.Tap("button \"Get started\"");
        }

        /// <summary>The header's add icon, then the form's name, start and end dates and times, entered in that order
        /// (the form's default end, half an hour on, falls on the next day late in the evening).</summary>
        private static void NewEvent(string name, DateTime start, DateTime end)
        {
            Session.Do("tap 3");
            Session.Type(AppResources.CalendarFormEventName, name);
            // Dates go in as yyyy-MM-dd and times as 24-hour HH:mm, so the typed values do not
            // depend on the display culture; for example, AddHours(17) is typed as "17:00".
            Session.Pick("date picker", 0, start.ToString("yyyy-MM-dd"));
            Session.Pick("date picker", 1, end.ToString("yyyy-MM-dd"));
            Session.Pick("time picker", 0, start.ToString("HH:mm"));
            Session.Pick("time picker", 1, end.ToString("HH:mm"));
        }

        /// <summary>Creates the event and waits out the toast; gives the calendar's list.</summary>
        private static string Create()
        {
            Session.Tap($"button \"{AppResources.CalendarFormCreateEvent}\"");
            return Session.Do("wait 4");
        }

        /// <summary>
        /// Taps the label whose text is exactly the subject and returns the screen that follows.
        /// </summary>
        private static string Open(string subject) => Session.Tap("label \"" + subject + "\"");
    }
}
