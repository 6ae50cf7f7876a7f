using System.Threading.Tasks;
using JaltaRix.Tests.App;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The older UI as a user reaches it on the phone host: the menu's brand switch, there and back.</summary>
    [Collection("Settings")]
    public class OlderUiJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public OlderUiJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void BrandSwitch_OpensTheOlderUi_WhereAThreadIsReadAndANewOneOpensOnceSent_AndBack()
        {
            Session.SignInSubscribed(_backend);
            Session.Tap("button \"Get started\"");
            Session.Tap("tap \"Menu\"");

            Assert.StartsWith("== MessagesPage", Session.Tap("switch on"));
            Assert.StartsWith("== ViewMessagePage \"Welcome\"", Session.Tap("item 1"));
            Session.Do("back");
            Session.Tap("toolbar \"File: plus_regular.png\"");
            Session.Tap("tap \"Message\"");
            Session.Type("label \"Subject\"", "Pickup times");
            Session.Type("label \"Message\"", "Friday at 5");
            Assert.StartsWith("== ViewMessagePage \"Pickup times\"", Session.Tap("tap \"Send Message\""));

            Session.Do("back");
            Session.Do("menu");
            Assert.StartsWith("== MessagingHistoryPage", Session.Tap("switch off"));
        }

        [Fact]
        public void InfoLibrary_Empty_OffersANewCard_ThatIsListedOnceCreated()
        {
            Session.SignInSubscribed(_backend);
            UiThread.Invoke(() => { Application.Current.MainPage = new NavigationPage(new JaltaRix.Pages.InfoLibrary.InfoLibraryPage()); return Task.CompletedTask; });
            User.Settle(5);

            Session.Tap("button \"Info library new card CTA\"");
            Session.Type("label \"Title\"", "School contacts");
            Assert.Contains("label \"School contacts\"", Session.Tap("tap \"Create Card\""));
        }
    }
}
