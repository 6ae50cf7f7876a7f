/*
 * Works the info library screens through Session as a subscribed user. NewCard creates cards, and
 * the new-tab dialog creates tabs. Assertions check list labels, the sharing filter and the
 * confirmation asked before a tab is deleted. Button and field texts come from AppResources, so
 * the tests follow the app's localized strings.
 */
using JaltaRix.Resx;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The newer UI's info library as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class InfoLibraryJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public InfoLibraryJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void ASharedCardMadeInAllCards_IsListed_Edited_AndDeleted()
        {
            OpenLibrary();

            // A shared card made from All cards must show in the returned list together with the
            // All cards tab label.
            var list = NewCard("Pediatrician", shared: true);
            Assert.Contains($"label \"{AppResources.InfoLibraryAllCardsTab}\"", list);
            Assert.Contains("label \"Pediatrician\"", list);

            Session.Tap("label \"Pediatrician\"");
            Session.Do("tap 4");
            Session.Do("answer " + AppResources.InfoLibraryCardOptionsEdit);
            // The edit form is found by the same title field label as the create form.
            Session.Type($"label \"{AppResources.InfoLibraryCreateCardTitleField}\"", "Pediatrician (Dr. Patel)");
            Assert.Contains("label \"Pediatrician (Dr. Patel)\"", Session.Tap($"button \"{AppResources.InfoLibraryEditCardButtonText}\""));

            Session.Do("tap 4");
            Session.Do("answer " + AppResources.InfoLibraryCardOptionsDelete);
            // After Delete is confirmed, the list must not mention the card under either its old
            // or its new title.
            Assert.DoesNotContain("Pediatrician", Session.Do("answer Delete"));
        }

        [Fact]
        public void APrivateCardInATab_IsFilteredBySharing()
        {
            OpenLibrary();
            Session.Tap($"button \"{AppResources.InfoLibraryNewTabCTA}\"");
            Session.Type(AppResources.InfoLibraryAddNewTabInputLabel, "School");
            Session.Tap($"button \"{AppResources.InfoLibraryAddNewTabCreateButtonText}\"");
            Session.Do("wait 4");
            // The card is created after the wait that follows tab creation, so it is made in the
            // tab then shown.
            NewCard("Teacher", shared: false);

            // Each filter check reads the screen afresh with show; the Shared filter must hide the
            // private card and the Private filter must show it.
            Filter(AppResources.InfoLibraryCardFilterSharedText);
            Assert.DoesNotContain("label \"Teacher\"", Session.Do("show"));
            Filter(AppResources.InfoLibraryCardFilterPrivateText);
            Assert.Contains("label \"Teacher\"", Session.Do("show"));
        }

        [Fact]
        public void DeletingATabThatHoldsCards_AsksFirst()
        {
            OpenLibrary();
            Session.Tap($"button \"{AppResources.InfoLibraryNewTabCTA}\"");
            Session.Type(AppResources.InfoLibraryAddNewTabInputLabel, "Sports");
            Session.Tap($"button \"{AppResources.InfoLibraryAddNewTabCreateButtonText}\"");
            Session.Do("wait 4");
            NewCard("Coach", shared: false);

            // With a card in the tab, Delete Tab must ask for confirmation, and Cancel must leave
            // the card listed.
            Session.Tap("tap (SVGIconButton)");
            Assert.Contains("Are you sure you want to delete this tab?", Session.Do("answer Delete Tab"));
            Assert.Contains("label \"Coach\"", Session.Do("answer Cancel"));
        }

        /// <summary>Alex, subscribed, signs in and opens the info library from the menu, past its welcome.</summary>
        private void OpenLibrary()
        {
            Session.SignInSubscribed(_backend);
            Session.Tap("tap \"Menu\"");
            Session.Tap($"label \"{AppResources.InfoLibraryNavMenuTitle}\"");
            Session.Tap("button \"Get started\"");
        }

        /// <summary>"New card" in the tab shown: sharing, title, Create; gives the library's list.</summary>
        private static string NewCard(string title, bool shared)
        {
            Session.Tap($"button \"{AppResources.InfoLibraryNewCardCTA}\"");
            // The form's switch starts off, so only a shared card taps it.
            if (shared) Session.Tap("switch off");
            Session.Type($"label \"{AppResources.InfoLibraryCreateCardTitleField}\"", title);
            return Session.Tap($"button \"{AppResources.InfoLibraryCreateCardButtonText}\"");
        }

        /// <summary>The filter icon beside the search entry, then the filter named.</summary>
        private static void Filter(string filter)
        {
            // Finds the search entry's index in the current screen and taps the control right
            // after it; an entry at index 5 gives "tap 5 + 1", that is "tap 6".
            Session.Do("tap " + (Session.Find(Session.Do("show"), "entry \"Search\"") + 1));
            Session.Tap($"button \"{filter}\"");
        }
    }
}
