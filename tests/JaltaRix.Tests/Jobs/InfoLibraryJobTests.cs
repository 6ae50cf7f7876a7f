using System;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The newer UI's info library as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class InfoLibraryJobTests : IClassFixture<Backend>, IDisposable
    {
        private readonly Backend _backend;

        public InfoLibraryJobTests(Backend backend) => _backend = backend;

        public void Dispose() => ClosePopups();

        /// <summary>Closes the popups left open (by this test or one before): a fresh start keeps the popup stack.</summary>
        private static void ClosePopups() => PhoneHost.UiThread.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false));

        [Fact]
        public void ASharedCardMadeInAllCards_IsListed()
        {
            OpenLibrary();

            var list = NewCard("Pediatrician", shared: true);

            Assert.Contains("label \"Info library all cards tab\"", list);
            Assert.Contains("label \"Pediatrician\"", list);
        }

        [Fact]
        public void APrivateCardInATab_IsFilteredBySharing()
        {
            OpenLibrary();
            Session.Tap("button \"Info library new tab CTA\"");
            Session.Type("Info library add new tab input", "School");
            Session.Tap("button \"Info library add new tab create button\"");
            Session.Do("wait 4");
            NewCard("Teacher", shared: false);

            Filter("Info library card filter shared");
            Assert.DoesNotContain("label \"Teacher\"", Session.Do("show"));
            Filter("Info library card filter private");
            Assert.Contains("label \"Teacher\"", Session.Do("show"));
        }

        [Fact]
        public void AnOpenedCard_IsEdited()
        {
            OpenLibrary();
            NewCard("Dentist office", shared: false);

            Session.Tap("label \"Dentist office\"");
            Session.Do("tap 4");
            Session.Do("answer Info library card options edit");
            Session.Type("Info library create card title field", "Dentist office (Dr. Patel)");

            Assert.Contains("label \"Dentist office (Dr. Patel)\"", Session.Tap("button \"Info library edit card button\""));
        }

        [Fact]
        public void AnOpenedCard_IsDeleted()
        {
            OpenLibrary();
            NewCard("Old babysitter", shared: true);

            Session.Tap("label \"Old babysitter\"");
            Session.Do("tap 4");
            Session.Do("answer Info library card options delete");

            Assert.DoesNotContain("Old babysitter", Session.Do("answer Delete"));
        }

        /// <summary>Alex, subscribed, signs in and opens the info library from the menu, past its welcome.</summary>
        private void OpenLibrary()
        {
            _backend.Post("/_test/subscription?userName=alex.parent&tier=2");
            ClosePopups();
            Session.Start(_backend.Url);
            Session.LogIn("alex.parent@example.test", "Alex-Pass-2026");
            Session.Tap("tap \"Menu\"");
            Session.Tap("Info library nav menu title");
            Session.Tap("button \"Get started\"");
        }

        /// <summary>"New card" in the tab shown: sharing, title, Create; gives the library's list.</summary>
        private static string NewCard(string title, bool shared)
        {
            Session.Tap("button \"Info library new card CTA\"");
            if (shared) Session.Tap("switch off");
            Session.Type("Info library create card title field", title);
            return Session.Tap("button \"Info library create card button\"");
        }

        /// <summary>The filter icon beside the search entry, then the filter named.</summary>
        private static void Filter(string filter)
        {
            Session.Do("tap " + (Session.Find(Session.Do("show"), "entry \"Search\"") + 1));
            Session.Tap(filter);
        }
    }
}
